using UnityEngine;
using elnovik;
using belratia.client;

public class UIHeroSelectListItem : MonoBehaviour
{
	public ClientHero hero;
    public UISprite icon;
    public UICheckbox uiCheck;
    public UISprite bgColored;
    public UILabel labName;
    public bool valid;
	
	public UIHeroSelect listWindow;

	/// <summary>
	/// A null hero shows a lock icon and counts as valid. A hero with negative starGrade is greyed
	/// out and marked invalid.
	/// </summary>
	public void Refresh(ClientHero _hero)
	{
		hero = _hero;
		if(hero == null)
		{
			icon.spriteName =  "icoLock";
			labName.text = string.Empty;
			valid = true;

            bgColored.color = Color.white;
		}
		else
		{
			icon.spriteName =  hero.template.prefab;
            icon.color = hero.starGrade >= 0? Color.white : new Color(0.5f, 0.5f, 0.5f, 0.5f);
			labName.text = ClientHero.GetHeroName((Hero)hero);
            valid = hero.starGrade >= 0;

            bgColored.color = ClientHero.UIColor(hero.id);
		}
	}
    
    /// <summary>
    /// Past the selection limit, the checkbox is cleared. The exclude list of targetHeroSelect is
    /// updated even for invalid heroes; only valid ones reach OnSelectHero.
    /// </summary>
    private void OnSelect(bool isSelected)
    {
        if( this.listWindow.Selected.Count > this.listWindow.maxSelectCount)
        {
            uiCheck.isChecked = false;
            return;
        }
        if( this.listWindow.targetHeroSelect != null)
        {
            if(isSelected)
            {
                listWindow.targetHeroSelect.exceptHeros.Add(hero);
            }
            else
            {
                listWindow.targetHeroSelect.exceptHeros.Remove(hero);
            }
            this.listWindow.targetHeroSelect.RefreshInfo();
        }
        if (!valid)
        {
            return;
        }

		if (isSelected) {
			listWindow.OnSelectHero (hero);
            UIMessage.SelectedShow(this.gameObject);
		} 
    }


}
