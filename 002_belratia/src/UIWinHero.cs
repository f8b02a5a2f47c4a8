using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using elnovik;
using Math = cslib.Math;

/// <summary>
/// One entry in the list of unlocked equipment that is not the current node; index is the node's
/// position in the tree's node list.
/// </summary>
public class UIHeroEquipElement : MonoBehaviour
{
    public int index;
    public UISprite icoEquip;
    public UILabel labEpLv;
    public elnovik.EquipNode curEqNode;
    public UIHeroEquipInfo winEquipInfo;

    public void Refresh()
    {
        // With no node assigned, the sprite and level label keep whatever they showed before.
        if (this.curEqNode == null)
            return;
        this.icoEquip.spriteName = this.curEqNode.equip.name;
        this.labEpLv.text = this.curEqNode.level.ToString();
    }

    private void OnClick()
    {
        if (this.curEqNode == null)
            return;
        // The index is handed on so that a later use request targets this node.
        this.winEquipInfo.RefreshSelectEquipInfo(this.curEqNode, this.index);
    }
}

/// <summary>
/// Equipment panel for one slot (_equipType) of thisHero: the top shows the current node, and the
/// grid lists every other node with level above 0.
/// </summary>
public class UIHeroEquipInfo : UIWindow
{
    private GridItemBuffer<UIHeroEquipElement> itemBuffer = new GridItemBuffer<UIHeroEquipElement>();
    public UILabel labEquipName;
    public UISprite icoEquip;
    public List<UILabel> labAttributes;
    public UISlider uiRank;
    public UILabel labRank;
    public UIWindow winEquipInfo_Selected;
    public UIWindow winEquipInfo_Equiped;
    public UIEquipNoticeBreak winEpNoticeBreak;
    public UILabel labEquipName_Selected;
    public UISprite icoEquip_Selected;
    public List<UILabel> labAttributes_Selected;
    public UISlider uiRank_Selected;
    public UILabel labRank_Selected;
    public UIGrid rootEquipList;
    public GameObject prebEquipItem;
    public UILabel labNoEuipPrompt;
    public UIButton btDel;
    public UIButton btDepositDel;
    public UILabel lbSpend;
    public UIPanel confirmPanel;
    public UIHeroEquipNode[] equipNodes;
    public UILabel lbPrompt_CantDel;
    private Equip.Type _equipType;
    private int _selectedId;
    private elnovik.EquipNode _curEquipNode;
    private belratia.client.ClientHero _hero;

    public belratia.client.ClientHero thisHero
    {
        get { return this._hero; }
        set
        {
            this._hero = value;
            // Assigning a hero while the panel is not opened only stores it; nothing is redrawn
            // here.
            if (this._hero == null || this.state != State.Opened)
                return;
            this.RefreshInfo();
        }
    }

    public override void RefreshInfo()
    {
        foreach (UIHeroEquipNode equipNode in this.equipNodes)
        {
            equipNode.Refresh(this.thisHero);
            equipNode.winHeroEquip = this;
        }
        this.CloseAllChildWindow();
        EquipTree equip = this.thisHero.equips[this._equipType];
        // selected == -1 means nothing is chosen yet, so node 0 is shown and nodes must not be
        // empty.
        int index = equip.selected == -1 ? 0 : equip.selected;
        this._curEquipNode = equip.nodes[index];
        int level = equip.nodes[index].level;
        // Reset to the "none" state first; RefreshAttributes writes only one label per effect, so
        // labels past the last effect stay blank from here.
        this.Refresh_NoEquipInfo();
        this.labNoEuipPrompt.text = UITextLib.Text("ui_Prompt_HowToEquip");
        if (level > 0)
        {
            this.RefreshAttributes(this._curEquipNode.equip);
            this.labNoEuipPrompt.text = string.Empty;
        }
        // The rank slider uses a scale of 10: level 4 shows as 0.4.
        this.uiRank.sliderValue = (float)level / 10f;
        this.labRank.text = level.ToString();
        this.itemBuffer.BeginFill(this.rootEquipList, this.prebEquipItem);
        int num = 0;
        foreach (elnovik.EquipNode equipNode in equip.nodes)
        {
            // Skips the node shown at the top and every level-0 node; num counts every node,
            // skipped or not, so it stays the node's real index.
            if (equipNode.level > 0 && num != index)
            {
                UIHeroEquipElement uiHeroEquipElement = this.itemBuffer.Pick();
                uiHeroEquipElement.curEqNode = equipNode;
                uiHeroEquipElement.winEquipInfo = this;
                uiHeroEquipElement.index = num;
                uiHeroEquipElement.Refresh();
            }
            ++num;
        }
        this.itemBuffer.EndFill();
    }

    private void Refresh_NoEquipInfo()
    {
        this.labEquipName.text = UITextLib.Text("ui_Text_Wu");
        this.icoEquip.spriteName = "icoLock";
        for (int index = 0; index < this.labAttributes.Count; ++index)
            this.labAttributes[index].text = string.Empty;
    }

    private void RefreshAttributes(elnovik.excel.EquipData equip)
    {
        this.labEquipName.text = UITextLib.Text(equip.name);
        this.icoEquip.spriteName = equip.name;
        int index = 0;
        foreach (KeyValuePair<Effect.Type, float> effect in equip.effects)
        {
            // Needs at least as many labels as effects; the value is truncated, so 12.7 shows as
            // "+ 12".
            this.labAttributes[index].text = string.Format("{0} + {1}", EffectHelper.Instance.GetTypeName(effect.Key), (int)effect.Value);
            ++index;
        }
    }

    public void RefreshSelectEquipInfo(elnovik.EquipNode equipNode, int nodeId)
    {
        this._selectedId = nodeId;
        this.uiRank_Selected.sliderValue = (float)equipNode.level / 10f;
        this.labRank_Selected.text = equipNode.level.ToString();
        elnovik.excel.EquipData equip = equipNode.equip;
        this.labEquipName_Selected.text = UITextLib.Text(equip.name);
        this.icoEquip_Selected.spriteName = equip.name;
        int index = 0;
        foreach (KeyValuePair<Effect.Type, float> effect in equip.effects)
        {
            this.labAttributes_Selected[index].text = string.Format("{0} + {1}", EffectHelper.Instance.GetTypeName(effect.Key), (int)effect.Value);
            ++index;
        }
        // Blanks the labels past the last effect, so a previously selected equipment with more
        // effects leaves no stale lines.
        for (int count = this.labAttributes_Selected.Count; index < count; ++index)
            this.labAttributes_Selected[index].text = string.Empty;

        this.OpenChildWindow(this.winEquipInfo_Selected, true);
    }

    public void OnClickUse(GameObject sender)
    {
        // _selectedId comes from the last RefreshSelectEquipInfo call, and is 0 if none happened.
        this.thisHero.RequestUseEquip(this._equipType, this._selectedId);
        // The panel is redrawn 0.5 s later, not in answer to the request.
        UIMessage.instance.StartDelayCall(0.5f, () => this.RefreshInfo());
    }

    public void RefreshCurEquipInfo(Equip.Type equipType)
    {
        // _equipType must be set before RefreshInfo, because it chooses which tree is read.
        this._equipType = equipType;
        this.RefreshInfo();
        this.OpenChildWindow(this.winEquipInfo_Equiped, true);
    }

    public void OnClickBreak(GameObject sender)
    {
        // The break request is sent even at level 0; the notice and the redraw follow only for a
        // level above 0.
        this.thisHero.RequestBreakEquip(this._equipType, this._curEquipNode.index);
        if (this._curEquipNode.level <= 0)
            return;
        this.winEpNoticeBreak.equipNode = this._curEquipNode;
        this.winEpNoticeBreak.isDeposit = false;
        this.OpenChildWindow(this.winEpNoticeBreak);
        this.RefreshInfo();
    }

    public void OnClickBreakByDeposit(GameObject sender)
    {
    }

    public void ConfirmOk()
    {
    }

    public void ConfirmCancle()
    {
    }

    /// <summary>
    /// True only for an active node with level above 0 whose next nodes include no node that is
    /// both active and above level 0.
    /// </summary>
    private bool CanBreak(elnovik.EquipNode equipNode)
    {
        if (equipNode.level > 0 && equipNode.active)
        {
            if (equipNode.nextNodes.Where<elnovik.EquipNode>(n =>
            {
                if (n.active)
                    return n.level > 0;
                return false;
            }).Count<elnovik.EquipNode>() <= 0)
                return true;
        }
        return false;
    }
}

public class UIHeroEquipNode : MonoBehaviour
{
    public UIHeroEquipInfo winHeroEquip;
    public Equip.Type equipType;
    public UISprite icoEquip;
    public UILabel labEquipName;
    public UILabel labEquipLv;

    public void Refresh(belratia.client.ClientHero hero)
    {
        EquipTree equip = hero.equips[this.equipType];
        // Same fallback as the info panel: -1 means node 0.
        int index = equip.selected != -1 ? equip.selected : 0;
        elnovik.excel.EquipData equip1 = equip.nodes[index].equip;
        int level = equip.nodes[index].level;
        // Level 0 counts as empty: the icon is hidden and both labels are blanked.
        if (level > 0)
        {
            this.labEquipName.text = UITextLib.Text(equip1.name);
            this.icoEquip.enabled = true;
            this.icoEquip.spriteName = equip1.name;
            // Level 3 shows as "lv.3".
            this.labEquipLv.text = string.Format("lv.{0}", level);
        }
        else
        {
            this.labEquipName.text = string.Empty;
            this.icoEquip.enabled = false;
            this.labEquipLv.text = string.Empty;
        }
    }

    private void OnClick()
    {
        this.winHeroEquip.RefreshCurEquipInfo(this.equipType);
        UIMessage.SelectedShow(this.gameObject);
    }
}

/// <summary>
/// RequireComponent guarantees a UICheckbox on the object; chk still has to be assigned.
/// </summary>
[RequireComponent(typeof(UICheckbox))]
public class UIHeroFactionCheck : MonoBehaviour
{
    public UIHeroCallWindow winCall;
    public string factionID;
    public UICheckbox chk;

    private void OnEnable()
    {
        // Removing a newly built delegate works, because delegates compare equal by target and
        // method; pairing this with OnEnable avoids double handlers.
        this.chk.onStateChange += new UICheckbox.OnStateChange(this.OnActivateDelegate);
    }

    private void OnDisable()
    {
        this.chk.onStateChange -= new UICheckbox.OnStateChange(this.OnActivateDelegate);
    }

    private void OnActivateDelegate(bool isActive)
    {
        // Only the checkbox turning on acts; being unchecked when another faction is picked does
        // nothing.
        if (!isActive)
            return;
        UIMessage.SelectedShow(this.gameObject);
        this.winCall.factionId = this.factionID;
        this.winCall.RefreshInfo();
    }
}

/// <summary>
/// One card on the first-hero screen; UIHeroFirstWindow assigns CurrentHero and calls Refresh.
/// </summary>
public class UIHeroFirstElement : MonoBehaviour
{
    public UISprite sprSoldierType;
    public GameObject heroNamePanel;
    public GameObject heroAttributePanel;
    public UILabel labHeroName;
    public UISprite sprHeroIcon;
    public UILabel labHeroWu;
    public UILabel labHeroTi;
    public UILabel labHeroZhi;
    public UILabel labHeroTong;
    public UIButton btnOk;
    public UILabel lbProfession;
    public UILabel lbSkill;
    public UISprite icoArmy;
    public UICheckbox checkBox;
    public elnovik.excel.Hero CurrentHero;

    private ClientAccount account
    {
        get
        {
            return AccountSet.Instance.self;
        }
    }

    private void OnEnable()
    {
        this.checkBox.onStateChange += new UICheckbox.OnStateChange(this.OnCheck);
    }

    private void OnDisable()
    {
        this.checkBox.onStateChange -= new UICheckbox.OnStateChange(this.OnCheck);
    }

    public void Refresh()
    {
        if (this.CurrentHero == null)
            return;
        this.labHeroName.text = belratia.client.ClientHero.GetHeroName(this.CurrentHero.id);
        belratia.client.ClientHero.GetHeroTexture(this.CurrentHero.id, this.sprHeroIcon);
        this.labHeroWu.text = this.CurrentHero.power.ToString();
        this.labHeroTi.text = this.CurrentHero.strength.ToString();
        this.labHeroTong.text = this.CurrentHero.command.ToString();
        this.labHeroZhi.text = this.CurrentHero.wits.ToString();
        this.lbProfession.text = belratia.client.ClientHero.ProfessionName(CurrentHero.profession);
        // Profession 2 gives the key "ui_HeroInfo_ProfessInfo_2".
        string str = "ui_HeroInfo_ProfessInfo_" + CurrentHero.profession;
        this.lbSkill.text = UITextLib.Text(str);
        this.sprSoldierType.spriteName = belratia.client.ClientHero.GetSoldierIcon(CurrentHero.soldierType);
    }

    public void btnOk_Click()
    {
        // Prestige 4 or more closes the choice, and that message wins over the level check;
        // otherwise the account level must reach the "firstHero" tutorKey level before the request
        // is sent.
        if (this.account.prestigeLevel >= 4)
            UIMessage.instance.SendMes(UITextLib.Text("ui_FirstHero_Closed"));
        else if (this.account.level < elnovik.excel._ExcelSet.Instance.tutorKey.Items["firstHero"].level)
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoLv"));
        else
            this.account.RequestHeroHandbookFirst(this.CurrentHero.id);
    }

    public void OnCheck(bool check)
    {
        // A checked card shows its attributes in place of its name.
        if (check)
        {
            UIMessage.SelectedShow(this.gameObject);
            NGUITools.SetActive(this.heroNamePanel, false);
            NGUITools.SetActive(this.heroAttributePanel, true);
        }
        else
        {
            NGUITools.SetActive(this.heroNamePanel, true);
            NGUITools.SetActive(this.heroAttributePanel, false);
        }
    }
}

public class UIHeroFirstWindow : UIWindow
{
    public UIHeroFirstElement[] heroList;
    public GameObject mask;
    public UIWindow winSelectHero;
    public UIHeroCallon winHeroCallon;

    private ClientAccount account
    {
        get
        {
            return AccountSet.Instance.self;
        }
    }

    protected override void OnOpen()
    {
        // Subscribed on open and removed on closed, so a closed window never refreshes on account
        // changes.
        this.account.attributes.changedEvent += new cslib.Attributes.ChangedEvent(this.OnAccountChanged);
    }

    protected override void OnClosed()
    {
        this.account.attributes.changedEvent -= new cslib.Attributes.ChangedEvent(this.OnAccountChanged);
    }

    private void OnAccountChanged(cslib.Attributes attributes, byte key, object oldValue, object newValue)
    {
        elnovik.Account.SyncKey syncKey = (elnovik.Account.SyncKey)key;
        // Only prestige changes matter: crossing 4 swaps the hero choice for winHeroCallon.
        if (syncKey == elnovik.Account.SyncKey.prestigeLevel)
            this.RefreshInfo();
    }

    public override void RefreshInfo()
    {
        this.CloseAllChildWindow();
        // The threshold of 4 matches the one in UIHeroFirstElement.btnOk_Click.
        if (this.account.prestigeLevel < 4)
            this.OpenChildWindow(this.winSelectHero, false);
        else
        {
            this.OpenChildWindow(this.winHeroCallon, false);
            return;
        }
        // Keeps heroInit order for the account's camp; it must yield at least heroList.Length
        // items, or array[index] throws.
        elnovik.xml.HeroInit.Item[] array = elnovik.xml._XmlSet.Instance.heroInit.items.Where<elnovik.xml.HeroInit.Item>(h => h.camp == (int)account.camp).ToArray<elnovik.xml.HeroInit.Item>();
        for (int index = 0; index < this.heroList.Length; ++index)
        {
            this.heroList[index].CurrentHero = elnovik.excel._ExcelSet.Instance.hero.Items[array[index].id];
            this.heroList[index].Refresh();
        }
    }
}

#pragma warning disable 0649
/// <summary>
/// Hero detail screen. Warning 0649 is silenced for fields that are assigned from outside the code.
/// </summary>
public class UIHeroInfo : UIWindow
{
    private GameObject _heroObj;
    public UIHeroMainWindow winMain;
    public UIButton btnDelete;
    public UILabel labHeroOccup;
    public UILabel labHeroCallName;
    public UILabel labHeroState;
    public UILabel labHeroTrain;
    public UILabel labHeroLv;
    public UILabel labCurExp;
    public UILabel labMaxExp;
    public UISlider pgExp;
    public GameObject heroRoot;
    private GameObject _fxDelHero;
    private GameObject _fxHeroAbsorb;
    public GameObject fxPos;
    public UILabel labHp;
    public UILabel labAp;
    public UILabel labDp;
    public UILabel labSp;
    public UILabel labStrength;
    public UILabel labWits;
    public UILabel labCommand;
    public UILabel labPower;
    public UILabel labArmy;
    public UISprite icoCamp;
    public UIWindow winTips;
    public UIWindow winTrans;
    public UIWindow winBase;
    public UIWindow winLevelUp;
    public UIHeroAdvance winAdvance;
    public UIWindow winEquip;
    public UIMessageWindow winChat;
    public UIButton btTransmit;
    public UIGrid affairRoot;
    public UIStarLevel uiStarLevel;
    private belratia.client.ClientHero _hero;

    public belratia.client.ClientHero thisHero
    {
        get { return this._hero; }
        set
        {
            this._hero = value;
            if (this._hero == null || this.state != State.Opened)
                return;
            this.RefreshInfo();
        }
    }

    protected override void OnOpen()
    {
        // Reads _hero.owner, so a hero must be assigned before the window opens.
        this._hero.owner.heroChangedEvent += new Account.HeroChangedEvent(this.OnAccountHeroChanged);
    }

    protected override void OnClosed()
    {
        if (this._heroObj != null)
            this.thisHero.DestroyInstance();
        if (this._fxDelHero != null)
            UnityEngine.Object.Destroy(this._fxDelHero);
        // Must remove the same handler from the same owner that OnOpen subscribed to.
        this._hero.owner.heroChangedEvent -= new Account.HeroChangedEvent(this.OnAccountHeroChanged);
    }

    public override void RefreshInfo()
    {
        if (this.thisHero.IsDeleteable())
            this.btnDelete.isEnabled = true;
        else
            this.btnDelete.isEnabled = false;

        labHeroOccup.text = this.thisHero.ProfessionName();
        // Training is shown against half the command, truncated: command 25 gives "x/12".
        labHeroTrain.text = string.Format("{0}/{1}", this.thisHero.train, (int)(this.thisHero.command / 2.0));
        labHeroCallName.text = string.Format("{0}:{1}", UITextLib.Text("ui_Text_Zi"), UITextLib.Text(this.thisHero.template.title));
        labHeroLv.text = this.thisHero.level.ToString();
        labCurExp.text = this.thisHero.exp.ToString();
        labHeroState.text = this.thisHero.GetStateString();
        elnovik.excel.Hero hero = elnovik.excel._ExcelSet.Instance.hero.Items[this.thisHero.id];
        UILabel[] componentsInChildren = this.affairRoot.gameObject.GetComponentsInChildren<UILabel>(true);
        if (hero.affairRandom > 0 && elnovik.excel._ExcelSet.Instance.affairHero != null)
        {
            elnovik.excel.AffairHero affairHero = elnovik.excel._ExcelSet.Instance.affairHero.Items[hero.affairRandom.ToString()];
            // Keys 1 to Count map to the child labels 0 to Count-1; a chance of 0 hides that
            // label.
            for (int index = 1; index < affairHero.affairRandom.Count + 1; ++index)
            {
                if (affairHero.affairRandom[index] > 0)
                {
                    componentsInChildren[index - 1].gameObject.SetActive(true);
                    componentsInChildren[index - 1].text = UIAffairInfo.GetAffairName(index);
                }
                else
                    componentsInChildren[index - 1].gameObject.SetActive(false);
            }
            // The grid is laid out again 0.2 s later, after the labels' active states have
            // changed.
            UIMessage.instance.StartDelayCall(0.2f, () => this.affairRoot.Reposition());
        }
        int maxExp = belratia.client.ClientHero.GetMaxExp(this.thisHero.level);
        labMaxExp.text = "/" + maxExp.ToString();
        // A maxExp of 0 leaves the slider as it was; exp 30 of 120 gives 0.25.
        if (maxExp != 0)
            pgExp.sliderValue = thisHero.exp / (float)maxExp;
        string str;
        str = Math.RoundInt(thisHero.baseLife).ToString();
        // A bonus is added in NGUI green only when the total exceeds the base: 100 and 130 give
        // "100[00ff00]+30"; an equal or lower total shows the base alone.
        if (thisHero.lifeMax > thisHero.baseLife)
            labHp.text = string.Format("{0}[00ff00]+{1}", str, Math.RoundInt(thisHero.lifeMax - thisHero.baseLife));
        else
            labHp.text = str;

        str = Math.RoundInt(thisHero.baseAttack).ToString();
        if (thisHero.attack > thisHero.baseAttack)
            labAp.text = string.Format("{0}[00ff00]+{1}", str, Math.RoundInt(thisHero.attack - thisHero.baseAttack));
        else
            labAp.text = str;

        str = Math.RoundInt(thisHero.baseDefense).ToString();
        if (thisHero.defense > thisHero.baseDefense)
            labDp.text = string.Format("{0}[00ff00]+{1}", str, Math.RoundInt(thisHero.defense - thisHero.baseDefense));
        else
            labDp.text = str;

        str = string.Format("{0}", Math.RoundInt(this.thisHero.baseStrength));
        if (this.thisHero.strength > this.thisHero.baseStrength)
            this.labStrength.text = string.Format("{0}[00ff00]+{1}", str, Math.RoundInt(this.thisHero.strength - this.thisHero.baseStrength));
        else
            this.labStrength.text = str;

        str = string.Format("{0}", Math.RoundInt(this.thisHero.baseWits));
        if (this.thisHero.wits > this.thisHero.baseWits)
            this.labWits.text = string.Format("{0}[00ff00]+{1}", str, Math.RoundInt(this.thisHero.wits - this.thisHero.baseWits));
        else
            this.labWits.text = str;

        str = string.Format("{0}", Math.RoundInt(this.thisHero.baseCommand));
        if (this.thisHero.command > this.thisHero.baseCommand)
            this.labCommand.text = string.Format("{0}[00ff00]+{1}", str, Math.RoundInt(this.thisHero.command - this.thisHero.baseCommand));
        else
            this.labCommand.text = str;

        str = string.Format("{0}", Math.RoundInt(this.thisHero.basePower));
        if (this.thisHero.power > this.thisHero.basePower)
            this.labPower.text = string.Format("{0}[00ff00]+{1}", str, Math.RoundInt(this.thisHero.power - this.thisHero.basePower));
        else
            this.labPower.text = str;

        this.labArmy.text = UITextLib.Text(this.thisHero.soldierTemplate.name);
        // The base soldier lead is prefixed with the effect name; the bonus follows the same green
        // rule.
        str = string.Format("{0}:{1}", EffectHelper.Instance.GetTypeName(Effect.Type.lead), Math.RoundInt(this.thisHero.baseSoldierLead));
        if (this.thisHero.soldierLead > this.thisHero.baseSoldierLead)
            this.labSp.text = string.Format("{0}[00ff00]+{1}", str, Math.RoundInt(this.thisHero.soldierLead - this.thisHero.baseSoldierLead));
        else
            this.labSp.text = str;

        this.icoCamp.spriteName = this.LordIconName(this.thisHero.template.faction);
        this.icoCamp.MakePixelPerfect();
        this.CloseAllChildWindow();
        // The advance window opens by itself only when the hero can advance and the main tutorial
        // key equals the first "heroAdvance" key; otherwise the base window opens.
        if (this.thisHero.isAdvanceable && TutorialLib.instance.tutorKey(TutorialLib.Type.Main).ToString() == elnovik.excel._ExcelSet.Instance.tutorKey.Items["heroAdvance"].keys[0])
        {
            this.winAdvance.hero = this.thisHero;
            this.OpenChildWindow(this.winAdvance, false);
        }
        else
            this.OpenChildWindow(this.winBase, false);
        // Transmit needs a level above 1.
        this.btTransmit.isEnabled = this.thisHero.level > 1;
        this.StartCoroutine(this.CreatHeroModel());
        int starLimit = this.thisHero.template.starLimit;
        // Both counts are starLimit, so every star is lit.
        this.uiStarLevel.AllStarCount = starLimit;
        this.uiStarLevel.LightStarCount = starLimit;
        this.uiStarLevel.Refresh();
    }

    private IEnumerator CreatHeroModel()
    {
        if (this._heroObj != null)
        {
            UnityEngine.Object.DestroyObject(this._heroObj);
            this._heroObj = null;
        }
        // Lets the deferred destroy finish before the new model is created under heroRoot.
        yield return new WaitForEndOfFrame();
        this._heroObj = belratia.client.ClientHero.CreatChildInstance(this.heroRoot, this.thisHero);
        this.thisHero.gameObject.animation.Play("win");
        this.thisHero.gameObject.animation.PlayQueued("idle");
    }

    public string LordIconName(string factionID)
    {
        if (factionID == "Faction_WeiGuo")
            return "Ico_CampWei";
        if (factionID == "Faction_ShuGuo")
            return "Ico_CampShu";
        if (factionID == "Faction_WuGuo")
            return "Ico_CampWu";
        if (factionID == "Faction_QunXiong")
            return "Ico_CampOthers";
        // Any unmatched faction id falls back to Ico_Freshman.
        return "Ico_Freshman";
    }

    private void OnClick_OpenTips()
    {
        if (this.winTips.state == UIWindow.State.Closed)
            this.OpenChildWindow(this.winTips, false);
        else
            this.CloseChildWindow(this.winTips);
    }

    private void OnClick_OpenTransWin()
    {
        this.CloseAllChildWindow();
        this.winChat.Show(UITextLib.Text("ui_winHeroPrompt_Trans"), 1f);
        this.OpenChildWindow(this.winTrans, false);
    }

    private void OnClick_OpenBaseInfoWin()
    {
        this.CloseAllChildWindow();
        this.OpenChildWindow(this.winBase, false);
    }

    private void OnClick_OpenLevelUpWin()
    {
        this.CloseAllChildWindow();
        this.winChat.Show(UITextLib.Text("ui_winHeroPrompt_UpLv"), 1f);
        this.OpenChildWindow(this.winLevelUp, false);
    }

    private void OnClick_OpenAdvanceWin()
    {
        this.CloseAllChildWindow();
        this.winChat.Show(UITextLib.Text("ui_winHeroPrompt_Advance"), 1f);
        this.winAdvance.hero = this.thisHero;
        this.OpenChildWindow(this.winAdvance, false);
    }

    private void OnClick_OpenEquipWin()
    {
        this.CloseAllChildWindow();
        this.winChat.Show(UITextLib.Text("ui_winHeroPrompt_Equip"), 1f);
        this.OpenChildWindow(this.winEquip, false);
    }

    private void OnClick_OpenDeleteConfirm()
    {
        string heroName = belratia.client.ClientHero.GetHeroName(this.thisHero.id);
        // backStar is indexed by the hero's starLimit; the value found is shown in the confirm
        // text.
        int num = elnovik.xml._XmlSet.Instance.summonHero.backStar[this.thisHero.template.starLimit];
        UIMessage.instance.winConfirm.labMessage.text = string.Format(UITextLib.Text("ui_hero_delete_confirm"), heroName, num);
        UIMessage.instance.winConfirm.call = new System.Action(this.OnClick_DeleteHero);
        UIMessage.instance.winConfirm.Open();
    }

    private void OnClick_DeleteHero()
    {
        UIMessage.instance.winConfirm.Close();
        // The effect plays at once, without waiting for a reply; an effect object that already
        // exists is replayed, not created again.
        AccountSet.Instance.current.RequestDeleteHero(this.thisHero.id);
        if (this._fxDelHero == null)
            this._fxDelHero = FxLibrary.AddFx(this.fxPos, "fxDelHeroComplete");
        else
            this._fxDelHero.GetComponent<ParticleSystem>().Play();
    }

    private void OnAccountHeroChanged(Account _account, elnovik.Hero hero, bool add)
    {
        // Reacts only to removal of the displayed hero itself; additions, other heroes and other
        // accounts are ignored.
        if (add || this._hero.owner != _account || hero != this._hero)
            return;
        if (this._heroObj != null)
            this.thisHero.DestroyInstance();
        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxDelHeroComplete"));
        // Goes back to the previous UI 2 s after the sound starts.
        UIMessage.instance.StartDelayCall(2f, () => SceneBase.instance.BackUI());
    }
}
#pragma warning restore 0649

public class UIHeroInfoWindow : UIWindow
{
    public UIHeroInfo winHeroInfo;
    public UIEquipTips winEquipTips;
    public belratia.client.ClientHero curHero;

    public override void RefreshInfo()
    {
        // A null curHero keeps the hero set before; UIHeroInfo.OnOpen then needs that earlier
        // hero.
        if (this.curHero != null)
            winHeroInfo.thisHero = this.curHero;
        winHeroInfo.Open();
    }

    protected override void OnClose()
    {
        // Closing this window also closes the inner info window.
        this.winHeroInfo.Close();
    }
}

public class UIHeroList : MonoBehaviour
{
    public UILabel labHeroName;
    public UILabel labHeroState;
    public UISprite icoState;
    public UISprite coloredBg;
    public UISprite icoHero;
    public UILabel labHeroLv;
    public UISprite icoAdvance;
    public UIWindow winParent;
    private belratia.client.ClientHero _hero;

    public belratia.client.ClientHero hero
    {
        get { return this._hero; }
        set
        {
            // Unhooks and releases the old hero before switching; null only clears, with no
            // redraw.
            if (this._hero != null)
            {
                this._hero.attributes.changedEvent -= new cslib.Attributes.ChangedEvent(this.OnHeroChangedEvent);
                this._hero.DisposeIfNoOwner();
            }
            this._hero = value;
            if (this._hero == null)
                return;
            this._hero.attributes.changedEvent += new cslib.Attributes.ChangedEvent(this.OnHeroChangedEvent);
            this.Refresh();
        }
    }

    private void OnDisable()
    {
        // The setter calls DisposeIfNoOwner on this same hero again, so it has to tolerate
        // repeated calls.
        if (this.hero != null)
            this.hero.DisposeIfNoOwner();
        this.hero = null;
    }

    private void OnHeroChangedEvent(cslib.Attributes attributes, byte key, object oldValue, object newValue)
    {
        this.Refresh();
    }

    public void Refresh()
    {
        // Optional widgets are null-checked, but icoHero and labHeroName are required, and hero
        // must not be null.
        if (this.labHeroState != null)
            this.labHeroState.text = this.hero.GetStateString();

        if (this.icoAdvance != null)
            this.icoAdvance.enabled = this.hero.isAdvanceable;

        if (this.icoState != null)
            this.hero.GetStateIcon(this.icoState);

        if (this.coloredBg != null)
            this.coloredBg.color = this.hero.owner != null ? belratia.client.ClientHero.UIColor(this.hero.id) : Color.gray;

        if (this.labHeroLv != null)
            this.labHeroLv.text = this.hero.owner != null ? this.hero.level.ToString() : "-";
        this.icoHero.spriteName = this.hero.template.prefab;
        this.icoHero.alpha = this.hero.owner != null ? 1f : 0.5f;
        this.labHeroName.text = belratia.client.ClientHero.GetHeroName(this.hero);
    }

    private void OnClick()
    {
        // Without winParent, a click does nothing.
        if (this.winParent != null)
        {
            this.winParent.OnSelectElement(this.hero);
            UIMessage.SelectedShow(this.gameObject);
        }
    }
}
