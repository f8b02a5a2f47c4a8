using belratia.client;
using elnovik;
using UnityEngine;

public class UIBuildHeroListItem : MonoBehaviour {
    public ClientHero      hero;
    public UISprite        icon;
    public UICheckbox      uiCheck;
    public UISprite        icoState;        // 状态图片
    public UISprite        bgColored;
    public UILabel         labName;         // 名字
    public UILabel         labKeyAttr;
    public UILabel         labLevel;        // 等级
    public bool            valid;
    public UIBuildHero listWindow;

    /// <summary>
    /// A null hero is drawn as the empty lock slot, and that slot stays selectable.
    /// </summary>
    public void Refresh(ClientHero _hero) {
        hero = _hero;
        if (hero == null) {
            icon.spriteName      = "icoLock";
            icoState.enabled     = false;
            labName.text         = string.Empty;
            labLevel.text        = string.Empty;
            valid                = true;
            bgColored.color      = Color.white;
        }
        else {
            icon.spriteName  = hero.template.prefab;
            // A negative starGrade greys the icon, and because valid follows it the item then
            // ignores selection.
            icon.color = hero.starGrade >= 0 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 0.5f);
            labName.text     = ClientHero.GetHeroName(hero);
            labLevel.text    = hero.level.ToString();
            valid            = hero.starGrade >= 0;
            bgColored.color  = ClientHero.UIColor(hero.id);
            labKeyAttr.text  = listWindow.GetKeyAttrValue(hero);
            hero.GetStateIcon(icoState);
        }
    }

    /// <summary>
    /// Invalid items ignore selection, and deselecting does nothing.
    /// </summary>
    void OnSelect(bool isSelected) {
        if (!valid) return;
        if (isSelected) {
            listWindow.OnSelectHero(hero);
            UIMessage.SelectedShow(gameObject);
        }
    }
}
