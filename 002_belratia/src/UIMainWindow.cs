using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using elnovik.excel;
using belratia.client;
using elnovik;
using elnovik.xml;
using System;
using cslib;

/// <summary>
/// Main screen: player level and exp, resources against the caps for the player's rank, deposit,
/// action power, active missions, the daily behaviour badge and tutorial pointers.
/// </summary>
public class UIMainWindow : UIWindow
{

    #region 组件引用
    public UILabel labPlayerName;
    public UILabel labPlayerCurExp;
    public UISlider sldPlayerExp;
    public UILabel labPlayerLevel;

    public UISprite icoLordIco;     //玩家头像

    public UISprite icoVipLv;

    public UILabel lbFighting;

    public UILabel moneyLabel;
    public UISlider pbMoney;

    public UILabel woodLabel;
    public UISlider pbWood;

    public UILabel foodLabel;
    public UISlider pbFood;

    public UILabel labSolder;
    public UISlider pbSolder;

    public UILabel solarTermLabel;  //节日
    public UILabel solarTermPlant;  //节日种植

    public UILabel labRMB;

	public UILabel lbActNum;
	public UISlider pbActNum;

    public UIWindow winOption;

    public UILabel labCount;
    public GameObject objCount;

    public UIGrid missionGrid;
    public GameObject missionPrefab;

    public GameObject objBattleTutor;
    public GameObject objWarTutor;
    public GameObject objHeroTutor;
    public GameObject objFirendTutor;
    //新手指引
    GameObject _objMissionTutor;

	#endregion

    ClientAccount account = AccountSet.Instance.self;
    GridItemBuffer<UIMIssionMonitor> missionElementBuffer = new GridItemBuffer<UIMIssionMonitor>();

    protected override void OnOpen()
    {
        account.attributes.changedEvent += OnAccountChanged;
        
    }

    protected override void OnOpened()
    {
        int mainTutorKey = TutorialLib.instance.tutorKey(TutorialLib.Type.Main);
        // Pops up the finish-ready message and the mission window only while the main tutorial is
        // not finished.
        if (belratia.client.MissionHelper.Instance.current.finishReady && TutorialLib.instance.tutorKey(TutorialLib.Type.Main) != elnovik.Account.tutorialFinishValue)
        {
            UIManager.instance.winMessageBox.SendMes_MissionFinishReady(belratia.client.MissionHelper.Instance.current);
            UIManager.instance.winMission.Show(belratia.client.MissionHelper.Instance.current);
        }
    }
    protected override void OnClose()
    {
        if (UIManager.instance.winNewSystem.state!=UIWindow.State.Closed )
        {
            UIManager.instance.winNewSystem.Close();
        }
    }

    /// <summary>
    /// Removed in OnClosed, which pairs with the addition in OnOpen.
    /// </summary>
    protected override void OnClosed()
    {
        account.attributes.changedEvent -= OnAccountChanged;

    }

    public override void RefreshInfo()
    {
        // Nothing is redrawn while the client watches another manor (watchMode is not none).
        if (Client.instance.watchMode != WatchMode.none)
            return;

        AccountExp exp = _ExcelSet.Instance.accountExp.Items[account.level.ToString()];
        labPlayerName.text = account.nickname;
        icoLordIco.spriteName = account.LordIconName();
        icoLordIco.MakePixelPerfect();

        lbFighting.text = account.fighting.ToString();

        labPlayerCurExp.text = string.Format("{0}/{1}", account.exp, exp.exp);
        sldPlayerExp.sliderValue = (float)account.exp / (float)exp.exp;
        labPlayerLevel.text = account.level.ToString();

        // The resource caps come from the centerData row for the account rank, so each bar shows
        // the amount held over the cap for that rank.
        CenterData record = _ExcelSet.Instance.centerData.Items[account.rank.ToString()];

		lbActNum.text = string.Format("{0}/{1}", account.actionPower, account.vipRecord.action);
		// The VIP action value must not be zero, or the bar value is not a finite number.
		pbActNum.sliderValue = 1.0f*account.actionPower/account.vipRecord.action;

        moneyLabel.text = account.money.ToString();
        pbMoney.sliderValue = 1.0f * account.money / record.money;

        woodLabel.text = account.wood.ToString();
        pbWood.sliderValue = 1.0f * account.wood / record.wood;

        foodLabel.text = account.food.ToString();
        pbFood.sliderValue = 1.0f * account.food / record.food;

        labSolder.text = account.soldier.ToString();
        pbSolder.sliderValue = 1.0f * account.soldier / record.soldier;

        labRMB.text = account.deposit.ToString();

        VIP vip = _ExcelSet.Instance.vip.Items[account.vip.ToString()];


        UIVipSign.SetVipSign(icoVipLv);

        RefreshMission();
		RefreshActiveButton();
        RefreshBehaviorCount();

        // Each call to RefreshInfo restarts the UpDay loop.
        StopCoroutine("UpDay");
        StartCoroutine("UpDay");

        OpenChildWindow(winOption);
    }

    void RefreshMission()
    {
        // Only missions in the Active state get a monitor. The monitor for the current mission
        // becomes the mission tutorial anchor.
        elnovik.MissionGroup mainGroup = account.missionTree.factions["Faction_Mission"].groups["Group_Mission"];

        missionElementBuffer.BeginFill(missionGrid, missionPrefab);
        foreach (elnovik.Mission item in mainGroup.missions.Values)
        {
            ClientMission _mission = item as ClientMission;
            //先只显示当前任务
            if (_mission.state == elnovik.Mission.State.Active)
            {
                UIMIssionMonitor ele = missionElementBuffer.Pick();
                ele.ResetMission(_mission);
                if (_mission == belratia.client.MissionHelper.Instance.current)
                    _objMissionTutor = ele.gameObject;
            }


        }
        missionElementBuffer.EndFill();
    }

    void RefreshActiveButton()
    {
    }

    /// <summary>
    /// Badge count is table rows minus behaviours done today: 8 rows and 3 done shows 5. The badge
    /// is hidden at 0 or below.
    /// </summary>
    void RefreshBehaviorCount()
    {
        int c = _ExcelSet.Instance.dailyBehavior.Items.Count - AccountSet.Instance.current.dailyBehaviorCount;
        

        if (c> 0)
        {
            objCount.SetActive(true);
            labCount.text = c.ToString();
        }
        else
        {
            objCount.SetActive(false);
        }
    }

    void OnAccountChanged(Attributes attributes, byte key, System.Object oldValue, System.Object newValue)
    {
        // Ignored when either value is null, so a change from null does not trigger a redraw.
        if (newValue == null || oldValue == null) return;
        switch (key)
        {
            case 6:
            case 7:
            case 8:
            case 9:
            case 20:
            case 23:
                {
                    RefreshInfo();
                    break;
                }
        }
    }

    /// <summary>
    /// Updates the solar term labels, then restarts itself every 60 seconds while the window's
    /// object runs coroutines.
    /// </summary>
    System.Collections.IEnumerator UpDay()
    {
        solarTermPlant.text = UITextLib.Text("plant_solarTerm_" + SolarTermBase.index);
        solarTermLabel.text = SolarTerm.name;
        yield return new WaitForSeconds(60);
        StartCoroutine("UpDay");
    }

    void OnClick_OpenTroopInfo()
    {
        Scene_Main scene = SceneBase.instance as Scene_Main;
        if (scene!=null)
        {
            scene.winTroop.Open();
        }
    }

    void OnClick_OpenActionWindow()
    {
        UIManager.instance.winActionInfo.Open();
    }

    /// <summary>
    /// The Mission case needs RefreshMission to have found the current active mission, or
    /// _objMissionTutor is null. Each call adds another UINewSysSign.
    /// </summary>
    public void ShowTutorPrompt(UINewSystemWindow.SystemType type)
    {
        switch (type)
        {
            case UINewSystemWindow.SystemType.Mission:
                _objMissionTutor.AddComponent<UINewSysSign>().Show(type);
                break;
            case UINewSystemWindow.SystemType.Battle:
                objBattleTutor.AddComponent<UINewSysSign>().Show(type);
                break;
            case UINewSystemWindow.SystemType.RandomWar:
                objWarTutor.AddComponent<UINewSysSign>().Show(type);
                break;
            case UINewSystemWindow.SystemType.HeroAdvance:
                objHeroTutor.AddComponent<UINewSysSign>().Show(type);
                break;
            case UINewSystemWindow.SystemType.Friend:
                objFirendTutor.AddComponent<UINewSysSign>().Show(type);
                break;
            default:
                break;
               
        }
    }



}
