using System;

using UnityEngine;

using belratia.client;
using elnovik.excel;

/// <summary>
/// One reward, requirement or cost entry: an icon and a label built from a ResFactorItem. Only
/// march entries change after SetData, because their timer is redrawn every frame.
/// </summary>
public class RewardElement : MonoBehaviour {

    public enum ShowType {
        reward, require, cost
    }

    public UILabel label;
    public UISprite icon;
    public ResFactorItem item;

    ClientAccount account { get { return AccountSet.Instance.current; } }

    /// <summary>
    /// Other item types are drawn once in SetData. Only march items depend on a countdown, so only
    /// they are refreshed here.
    /// </summary>
    void Update() {
        if (item == null) { return; }
        switch (item.type) {
            case ResFactorItem.Type.march:
                RefreshItem_March();
                break;
            default: break;
        }
    }

    /// <summary>
    /// Maps an item type to an NGUI sprite name. Material returns null because SetData takes the
    /// sprite from the material's own icon. Types not listed also return null.
    /// </summary>
    string GetSpriteName( ResFactorItem item ) {
        switch( item.type ) {
            case ResFactorItem.Type.money:
                return "IcoBigMoney";
            case ResFactorItem.Type.food:
                return "IcoBigFood";
            case ResFactorItem.Type.wood:
                return "IcoBigWood";
            case ResFactorItem.Type.deposit:
                return "icoRMB";
            case ResFactorItem.Type.accountExp:
                return "Icon_LordExp";
            case ResFactorItem.Type.heroExp:
                return "Icon_HeroExp";
            case ResFactorItem.Type.material:
                return null;
            case ResFactorItem.Type.hero:
                return "icoJiangXing";
            case ResFactorItem.Type.building:
                return "IcoHeroUpBuilding";
            case ResFactorItem.Type.prosperity:
                return "icoGoodHavest";
            case ResFactorItem.Type.loyalty:
                return "icoProsperity";
            case ResFactorItem.Type.heroNum:
                return "TouKui_TongYong_Lv30";
            case ResFactorItem.Type.soldierNum:
                return "IcoSolider";
            case ResFactorItem.Type.buildingNum:
                return "IcoHeroUpBuilding";
            case ResFactorItem.Type.buildingLevelSum:
                return "IcoHeroUpBuilding";
            case ResFactorItem.Type.march:
                return "icoTime";
            case ResFactorItem.Type.spaceLand:
                return "icoBox";
            case ResFactorItem.Type.attention:
                return "icoCheckMark";
            case ResFactorItem.Type.friend:
                return "btDelFriend";
            case ResFactorItem.Type.mission:
                return "WuQi_Jian_Lv10";
            case ResFactorItem.Type.fightpoint:
                return "icoGold";
            case ResFactorItem.Type.randomWar:
                return "icoJian";
            case ResFactorItem.Type.prestigeExp:
                return "IcoDropPrestege";
            case ResFactorItem.Type.AssistTimes:
                return "icoJian";
            case ResFactorItem.Type.RobTimes:
                return "icoJian";
            case ResFactorItem.Type.AgainstToken:
                return "Icon_TaoFaLing";
            case ResFactorItem.Type.Action:
                return "IcoAction";
            case ResFactorItem.Type.Equip:
                return "WuQi_Dao_Lv60";
            case ResFactorItem.Type.Reap:
                return "icoJian";
            default:
                return null;
        }
    }

    /// <summary>
    /// Caption used by SetData's default branch. Types that return null get an empty caption, since
    /// string.Format renders a null argument as empty. For example, a money reward of 500 shows "
    /// x500".
    /// </summary>
    string GetTextName( ResFactorItem item ) {
        switch(item.type) {
            case ResFactorItem.Type.money:
                return null;
            case ResFactorItem.Type.food:
                return null;
            case ResFactorItem.Type.wood:
                return null;
            case ResFactorItem.Type.deposit:
                return null;
            case ResFactorItem.Type.accountExp:
                return null;
            case ResFactorItem.Type.heroExp:
                return null;
            case ResFactorItem.Type.material:
                return null;
            case ResFactorItem.Type.hero:
                return null;
            case ResFactorItem.Type.building:
                return null;
            case ResFactorItem.Type.prosperity:
                return UITextLib.Text("ui_Base_Prosperity");
            case ResFactorItem.Type.loyalty:
                return UITextLib.Text("ui_Base_Loyalty");
            case ResFactorItem.Type.heroNum:
                return UITextLib.Text("ui_Base_HeroNum");
            case ResFactorItem.Type.soldierNum:
                return UITextLib.Text("ui_Base_SoldierNum");
            case ResFactorItem.Type.buildingNum:
                return UITextLib.Text("ui_Base_BuildingNum");
            case ResFactorItem.Type.buildingLevelSum:
                return UITextLib.Text("ui_Base_BuildingLevel");
            case ResFactorItem.Type.march:
                return null;
            case ResFactorItem.Type.spaceLand:
                return UITextLib.Text("bd_name_space");
            case ResFactorItem.Type.attention:
                return UITextLib.Text("ui_Base_Attention");
            case ResFactorItem.Type.friend:
                return UITextLib.Text("ui_Base_Friend");
            case ResFactorItem.Type.mission:
                return null;
            case ResFactorItem.Type.fightpoint:
                return UITextLib.Text("ui_Base_FightPoint");
            case ResFactorItem.Type.randomWar:
                return UITextLib.Text("ui_Base_RandomWarWin");
            case ResFactorItem.Type.prestigeExp:
                return UITextLib.Text("ui_Base_PrestigeExp");
            case ResFactorItem.Type.AssistTimes:
                return UITextLib.Text("ui_Base_AssisTimes");
            case ResFactorItem.Type.RobTimes:
                return UITextLib.Text("ui_Base_RobTimes");
            case ResFactorItem.Type.AgainstToken:
                return UITextLib.Text("ui_Base_AgainstToken");
            case ResFactorItem.Type.Action:
                return UITextLib.Text("ui_Base_Action");
            case ResFactorItem.Type.Equip:
                return UITextLib.Text("ui_Base_Forge");
            case ResFactorItem.Type.Reap:
                return UITextLib.Text("ui_Base_Harvest");
            default:
                return null;
        }
    }

    /// <summary>
    /// Only material entries react to a tap. They open the item tips window for item.id and mark
    /// this entry as selected.
    /// </summary>
    void OnClick() {
        if (item != null && item.type == ResFactorItem.Type.material) {
            UIManager.instance.winItemTips.Show(item.id);
            UIMessage.SelectedShow(gameObject);
        }
    }

    /// <summary>
    /// Sets item, label and icon. Requirement and cost entries mark the amount red when holdNum
    /// &lt; num. Excel tables and the mission tree are indexed by item.id, so the id must exist
    /// there.
    /// </summary>
    public void SetData(ResFactorItem _item, ShowType showType) {
        this.item = _item;

        switch (item.type) {
            case ResFactorItem.Type.hero:
            Hero hero = _ExcelSet.Instance.hero.Items[item.id];
            string heroName = UITextLib.Text(hero.name);
            if (showType == ShowType.reward) {
                label.text = string.Format("{0} x{1}", heroName, item.num);
            } else {
                // As a requirement, a hero shows only its name, in red when fewer are held than
                // needed.
                label.text = item.holdNum>=item.num ? heroName : "[ff0000]" + heroName;
            }
            icon.spriteName = GetSpriteName(item);
            break;
            case ResFactorItem.Type.building:
            Building build = _ExcelSet.Instance.building.Items[item.id];
            string buildName = UITextLib.Text(build.name);
            if (showType == ShowType.reward) {
                label.text = string.Format("{0} x{1}", buildName, item.num);
            } else {
                // [ff0000]...[-] is NGUI colour markup. For example, a level 3 building with
                // holdNum 1 and num 2 gives "Name(Lv3) [ff0000]1[-]/2".
                label.text = item.holdNum >= item.num ?
                    string.Format("{0}({1}{2}) {3}/{4}", buildName, "Lv", build.level, item.holdNum, item.num) :
                    string.Format("{0}({1}{2}) [ff0000]{3}[-]/{4}", buildName, "Lv", build.level, item.holdNum, item.num);
            }
            icon.spriteName = GetSpriteName(item);
            break;
            case ResFactorItem.Type.material:
            elnovik.excel.Material mater = _ExcelSet.Instance.material.Items[item.id];
            string materName = UITextLib.Text(mater.name);
            if (showType == ShowType.reward) {
                label.text = string.Format("{0} x{1}", materName, item.num);
                // Random drops get a second line with the random note.
                if (item.random) { label.text += string.Format("\n{0}", UITextLib.Text("ui_Practise_Random")) ; }
            } else if (showType == ShowType.cost) {
                label.text = string.Format("{0} x{1}", materName, item.num);
                // Cost entries colour the whole label through label.color instead of markup.
                // label.color is set only in the cost branches.
                label.color = item.holdNum >= item.num ? Color.white : Color.red;
            } else {
                label.text = item.holdNum >= item.num ?
                    string.Format("{0} {1}/{2}", materName, item.holdNum, item.num) :
                    string.Format("{0} [ff0000]{1}[-]/{2}", materName, item.holdNum, item.num);
            }
            // Materials carry their own sprite name, unlike the fixed names in GetSpriteName.
            icon.spriteName = mater.icon;
            break;
            // The same refresh also runs in Update, so the countdown keeps moving after this call.
            case ResFactorItem.Type.march:
            RefreshItem_March();
            break;
            case ResFactorItem.Type.mission:
            elnovik.Mission mission = account.missionTree.missions[item.id];
            // Hero name is green with the whole line when completed. Otherwise only the hero name
            // is red. The group name follows in brackets.
            label.text = mission.state == elnovik.Mission.State.Finished ?
                string.Format("[00ff00]{0}[{1}]", ClientHero.GetHeroName((ClientMission)mission), UITextLib.Text(mission.group.record.name)) :
                string.Format("[ff0000]{0}[-][{1}]", ClientHero.GetHeroName((ClientMission)mission), UITextLib.Text(mission.group.record.name));
            icon.spriteName = GetSpriteName( item );
            break;
            default:
            if (showType == ShowType.reward) {
                label.text = string.Format("{0} x{1}", GetTextName(item), item.num);
            } else if (showType == ShowType.cost) {
                label.text = item.num.ToString();
                label.color = item.holdNum >= item.num ? Color.white : Color.red;
            } else {
                label.text = item.holdNum >= item.num ?
                    string.Format("{0}:{1}/{2}", GetTextName(item), item.holdNum, item.num) :
                    string.Format("{0}:[ff0000]{1}[-]/{2}", GetTextName(item), item.holdNum, item.num);
            }
            icon.spriteName = GetSpriteName( item );
            break;
        }
    }

    /// <summary>
    /// Shows the march time as hh:mm:ss. With no march found it shows the full duration from
    /// completeFactorParams[0], in seconds. Red means time is still left. At zero or below, the
    /// full duration is shown uncoloured.
    /// </summary>
    void RefreshItem_March() {
        elnovik.Mission mission = account.missionTree.missions[item.id];
        elnovik.March march = account.FindMarchByMission(mission.id);
        // Convert.ToInt32 throws if this parameter is not a number.
        var srcTime = Convert.ToInt32(mission.record.completeFactorParams[0]);
        int leftTime = march == null ? srcTime : (int)march.leftTime;
        if (leftTime > 0) {
            // int times long is computed as long, so seconds convert to ticks without int
            // overflow. For example, 3725 seconds shows "01:02:05".
            var time = new System.TimeSpan(leftTime * TimeSpan.TicksPerSecond);
            label.text = string.Format("[ff0000]{0:d2}:{1:d2}:{2:d2}", time.Hours, time.Minutes, time.Seconds);
        } else {
            var time = new System.TimeSpan(srcTime * TimeSpan.TicksPerSecond);
            label.text = string.Format("{0:d2}:{1:d2}:{2:d2}", time.Hours, time.Minutes, time.Seconds);
        }
        icon.spriteName = GetSpriteName(item);
    }
}
