using UnityEngine;

public class UITips_HeroInfo : MonoBehaviour 
{
	public UISprite icoHero;
	public UILabel labHero;
	public UILabel labLv;
	
	public void Refresh(belratia.client.ClientHero hero)
	{
		if (hero == null)
		{
			icoHero.spriteName = "IcoPlusbg";
			icoHero.MakePixelPerfect();
			labHero.text = string.Empty;
			labLv.text = string.Empty;
		}
		else
		{
			icoHero.spriteName = hero.template.prefab;
			icoHero.MakePixelPerfect();
			labHero.text = belratia.client.ClientHero.GetHeroName (hero);
			labLv.text = hero.level.ToString();
		}
	}
	
	/// <summary>
	/// Resets to the placeholder whenever disabled, so a reused tip never shows an old hero.
	/// </summary>
	void OnDisable()
	{
		Refresh (null);
	}
}
