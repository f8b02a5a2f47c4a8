using belratia.client;
using elnovik;
using UnityEngine;

/// <summary>
/// 选择进攻的玩家
/// </summary>
public class UIGarrisonHeroListItem : MonoBehaviour {
    public UISprite        icoHero;         // 卡牌(头像)
    public UISprite        icoArmy;         // 兵种
    public UISprite        uiColorBg;
    public UILabel         labName;         // 名字
    public UILabel         labLv;           // 等级
    public UILabel         labTips;
    public bool            valid;
    public UIGarrisonRoot  winRoot;
    public ClientHero      hero;

    public Garrison garrison { get { return winRoot.garrison; } }

    /// <summary>
    /// Null is the empty entry: it shows a tip and stays selectable.
    /// </summary>
    public void Refresh(ClientHero _hero) {
        hero = _hero;
        if (hero == null) {
            labTips.enabled = true;
            labTips.text     = UITextLib.Text("ui_GarrisonHeroList_Tips");
            icoHero.spriteName     = "BgCardLock";
            labName.text     = string.Empty;
            icoArmy.spriteName     = "iconull";
            labLv.text       = string.Empty;
            valid            = true;
        } else {
            labTips.enabled = false;
            Garrison garrison = hero.owner.FindGarrisonByHero(hero);
            // A hero is usable only if it sits in no garrison, in this garrison, or in the owner's
            // encounter garrison, and no building holds it.
            bool enable = garrison == null || garrison == this.garrison || garrison == this.garrison.owner.encounterGarrison;
            if (enable) enable = hero.owner.FindBuildingByHero(hero) == null;
            //ICON
            icoHero.spriteName    = hero.template.prefab;
            icoHero.color   = hero.starGrade >= 0 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 0.5f);
            icoArmy.spriteName = SoldierHelper.Instance.GetIcon(hero.soldierTemplate.type);
            // Unusable heroes get a busy suffix and a red name.
            labName.text     = enable ? UITextLib.Text(hero.template.name) : UITextLib.Text(hero.template.name) + "(busy)";
            labName.color = enable ? ClientHero.UIColor(hero.id) : new Color(1,0,0);
            labLv.text       = hero.level.ToString();
            // A negative starGrade also blocks selection, even when the hero is otherwise usable.
            valid            = enable && !(hero.starGrade < 0);
            uiColorBg.color  = ClientHero.UIColor(hero.id);
        }
        icoHero.MakePixelPerfect();
    }

    void OnClick() {
        if (!valid) return;
        int nextTutorKey = TutorialLib.instance.tutorKey(TutorialLib.Type.Main);
        // At the main tutorial step keyed selectHero1, picking a hero advances the tutorial by one
        // key before the selection is passed on.
        if (nextTutorKey.ToString() == elnovik.excel._ExcelSet.Instance.tutorKey.Items["selectHero1"].keys[0]) {
            TutorialLib.instance.TutorialGo(TutorialLib.Type.Main, nextTutorKey + 1);
        }
        winRoot.OnSelect(hero);
    }
}
