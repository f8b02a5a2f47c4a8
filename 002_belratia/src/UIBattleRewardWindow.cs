using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using XmlElement_MaterialGroup = elnovik.excel.MaterialGroup;
using belratia.client;
using elnovik;
using elnovik.excel;

/// <summary>
/// Reward screen after a battle. On a win it shows items, stars and hero experience. On a loss it
/// shows only the help panel.
/// </summary>
public class UIBattleRewardWindow : UIWindow
{
    public int MaxItemPerLine = 5;
    public UIPanel panelBattleUI;
    public UIGrid grid;
    public GameObject itemPrefab;
    public bool isWin;
    public GameObject heroRoot;
    public GameObject helpRoot;

    public UIWindow winBattleAgain;

    GridItemBuffer<RewardElement> itemBuffer = new GridItemBuffer<RewardElement>();
    public string rewardPack;

    public int fightPoint;
    public UIRewardStar[] stars;
    public List<float> chanceList;

    public UIWindow winTips_Challenge;
    public UIWindow winTips_Melee;
    public UIWindow winTips_Help;

    public UIHeroRewardInfo[] infoHero;

    private GsBattle battleState
    {
        get { return Client.instance.gsBattle; }
    }

    private ClientBattle battle
    {
        get { return battleState.battle; }
    }

    bool _rewardComplete = false;

    public override void RefreshInfo()
    {
        panelBattleUI.enabled = false;  // 停止刷新战斗UI, 避免Reward窗口刷新次序导致错误.
        heroRoot.SetActive(isWin);
        helpRoot.SetActive(!isWin);
        // A loss returns here, so no rewards or star labels are filled.
        if (!isWin)
            return;

        if (rewardPack != null)
        {
            RefreshReward(rewardPack, chanceList);
        }

        int stageType = (int)battleState.stageInfo.type;
        for( int i = 0; i < stars.Length; i++ )
        {
            // Subtraction binds tighter than the shift, so this is 1 << (stageType - 1). For
            // example stageType 3 with star 0 gives "item_reward_info_4_1".
            stars[i].labInfo.text = UITextLib.Text(string.Format("item_reward_info_{0}_{1}", 1 << stageType - 1,1<<i));

        }
    }

    /// <summary>
    /// Nulls sort last and a higher rank sorts first. Types below 29 rank by their own value. wood,
    /// food, money, deposit and accountExp are raised to 100 through 500, so accountExp comes
    /// first. A type outside both sets is not in the table, so its lookup throws.
    /// </summary>
    static int SortCompare(ResFactorItem obj1, ResFactorItem obj2)
    {
        if (obj1 == null && obj2 == null)
            return 0;
        else if (obj1 != null && obj2 == null)
            return -1;
        else if (obj1 == null && obj2 != null)
            return 1;

        if (obj1.type == obj2.type)
            return 0;

        // compare
        Dictionary<ResFactorItem.Type, int> typeRank = new Dictionary<ResFactorItem.Type, int>();
        // 注: currency 变量的顺序会被替代修改.默认order是int值. 
        for ( ResFactorItem.Type currency = ResFactorItem.Type.money  ;
            (int)currency < 29 ;
            currency++ )
        {
            typeRank[currency] = (int)currency;
        }

        typeRank[ResFactorItem.Type.wood] = 100;
        typeRank[ResFactorItem.Type.food] = 200;
        typeRank[ResFactorItem.Type.money] = 300;
        typeRank[ResFactorItem.Type.deposit] = 400;
        typeRank[ResFactorItem.Type.accountExp] = 500;

        int order1 = typeRank[obj1.type];
        int order2 = typeRank[obj2.type];

        if (order1 > order2)
            return -1;
        else if (order1 < order2)
            return 1;

        return 0;
    }

    void RefreshReward( string rewardPack , List<float> chanceList )
    {
        List<ResFactorItem> lstFactor = new List<ResFactorItem>();
        PackageHelper.Instance.Parse(rewardPack, lstFactor,chanceList);
        // 去掉 heroExp 因为这个是用于升级英雄使用的经验，根本就是负数.
        lstFactor.RemoveAll((r) => { return r.type == ResFactorItem.Type.heroExp; });

        // The line width must be set before the fill lays out the items.
        grid.maxPerLine = MaxItemPerLine;
        itemBuffer.BeginFill(grid, itemPrefab);
        foreach (ResFactorItem r in lstFactor)
        {
            RewardElement item = itemBuffer.Pick();
            item.SetData(r, RewardElement.ShowType.reward);
        }
        itemBuffer.EndFill();

        // The indexer requires rewardPack to exist in the table. Hero experience comes from the
        // table entry, not from the parsed list, and is shown per hero.
        XmlElement_MaterialGroup rewardElement = _ExcelSet.Instance.materialGroup.Items[rewardPack];
        if (rewardElement.heroExp != 0)
        {
            StartCoroutine(PlayUIExp(rewardElement.heroExp));
        }
    }

    /// <summary>
    /// Starts one second after the call. It assumes exactly six garrison groups and six infoHero
    /// entries. Slots without a hero are skipped.
    /// </summary>
    IEnumerator PlayUIExp(int addExp)
    {
        yield return new WaitForSeconds(1f);

        ClientGarrison garrison = battle.selfTroop.garrison as ClientGarrison;
        int[] expValues = new int[6];
        garrison.CalcExpAlloc(expValues,
                              addExp,
                              elnovik.Mission.CalcRankStar(battleState.fightPoint),
                              battleState.stageInfo);

        for (int i = 0; i < 6; i++)
        {
            ClientHero hero = garrison.groups[i].hero as ClientHero;
            if (hero == null)
                continue;

            infoHero[i].ShowExp(expValues[i]);
            infoHero[i].winMes.labMes.text = "Exp + " + expValues[i];
            infoHero[i].winMes.labMes.color = Color.green;
            infoHero[i].winMes.Open();
        }
    }

    protected override void OnOpened()
    {
        // Clicks close the window only while it is open, so a click during the opening does
        // nothing.
        _rewardComplete = true;
        UIMessage.instance.ShowGesturePrompt(UIMessage.GesturePrompt.Click_Next);
        if (isWin)
        {
            StartCoroutine(ShowStarts());
        }
    }

    protected override void OnClose()
    {
        _rewardComplete = false;
        UIMessage.instance.ShowGesturePrompt(UIMessage.GesturePrompt.None);
        // Server responses resume when this window closes, whether the battle was won or lost.
        Client.instance.ResumeResponse();
    }

    void OnClick()
    {
        if (_rewardComplete)
            Close();
    }

    void OnClick_OpenTips_Challenge(GameObject sender)
    {
        UIMessage.SelectedShow(sender);
        CloseAllChildWindow();
        OpenChildWindow(winTips_Challenge);
    }

    void OnClick_OpenTips_Melee(GameObject sender)
    {
        UIMessage.SelectedShow(sender);
        CloseAllChildWindow();
        OpenChildWindow(winTips_Melee);
    }

    void OnClick_OpenTips_Help(GameObject sender)
    {
        UIMessage.SelectedShow(sender);
        CloseAllChildWindow();
        OpenChildWindow(winTips_Help);
    }

    void OnClick_GotoOrdnance(GameObject sender)
    {
        UIMessage.SelectedShow(sender);
        // The flag is set before the state change is requested, so the main scene can find it when
        // it loads.
        Scene_Main.goOrdnance = true;
        Close();
        Client.instance.RequestChangeState(GameState.Type.manor);
    }

    void OnClick_GotoRetry(GameObject sender)
    {
        UIMessage.SelectedShow(sender);
        Client.instance.gsPractice.RequestOperate(OperationCode.C2SChallengeHero.Refresh);
        Close();
    }

    void OnClick_BattleAgain(GameObject sender)
    {
        ClientMission mission = ScenesManager.instance.lastBattleMission;
        // Replay needs the last mission. Without it the click does nothing.
        if (mission == null)
            return;

        // This closes the window only if opening has finished. The replay request is sent either
        // way.
        OnClick();
        UIMessage.SelectedShow(sender);
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)elnovik.OperationParameterKey.act] = OperationCode.C2SMission.Operate;
        parameters[(byte)elnovik.OperationParameterKey.id] = mission.id;
        Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.mission, parameters);
    }

    IEnumerator ShowBattleAgain()
    {
        yield return new WaitForSeconds(0.2f);
        OpenChildWindow(winBattleAgain);
    }

    /// <summary>
    /// Reveals one star every 0.5 s. Star i is lit when bit i of fightPoint is set, e.g. fightPoint
    /// 5 (binary 101) lights stars 0 and 2.
    /// </summary>
    IEnumerator ShowStarts()
    {
        int starNum = 0;
        for (int i = 0; i < stars.Length; i++)
        {
            yield return new WaitForSeconds(0.5f);
            stars[i].gameObject.SetActive(true);
            if ((fightPoint & (1 << i)) > 0)
            {
                stars[i].icoStar.spriteName = "IcoStar0-fg";
                starNum++;
            }
            else
            {
                stars[i].icoStar.spriteName = "IcoStar0-bg";
            }
        }
        // 推条件,是否可以重复打.战斗伤害都100%.
        if (starNum >= 3 && battle.enemyTroop.account.id == uint.MaxValue && ScenesManager.instance.lastBattleMission != null)
        {
            StartCoroutine(ShowBattleAgain());
        }
    }

    /// <summary>
    /// Only the lowest three bits are counted, however many stars there are.
    /// </summary>
    int StarNum()
    {
        int num = 0;
        for (int i = 0; i < 3; i++)
        {
            if ((fightPoint & (1 << i)) > 0)
            {
                num++;
            }
        }
        return num;
    }

}
