using UnityEngine;
using elnovik.excel;

public class UIButton_SelectHero : MonoBehaviour
 {
	public UISelectHero.SelectType selectType;
	public UISelectHero winSelectHero;
	public UISprite icoHero;
	public UILabel labHero;
	
	public belratia.client.ClientHero selectedHero;
	
	void OnClick()
	{
		UIMessage.SelectedShow(gameObject);
		winSelectHero.SelectHero(this,selectType);
		
	}
	
	/// <summary>
	/// A null hero clears only the name label; icoHero keeps its last sprite.
	/// </summary>
	public void Refresh(belratia.client.ClientHero hero)
	{
		selectedHero = hero;
		if (selectedHero!= null)
		{
			icoHero.spriteName = belratia.client.ClientHero.GetHeroRes(selectedHero);
			labHero.text = belratia.client.ClientHero.GetHeroName(selectedHero);
		}
		else
		{
			labHero.text = string.Empty;
		}
	}
}
