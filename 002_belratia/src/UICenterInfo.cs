using UnityEngine;
using cslib;
using elnovik.excel;
using elnovik;

public class UICenterInfo : UIWindow
{
    #region 变量

    /// <summary>
    /// Set by UICenterWindow before this window is used, and passed to UpRank when ranking up.
    /// </summary>
    public int buildPosID;

    public UILabel nowName;//buliding的名字
    public UILabel nowProsperity;
    public UILabel nowLoyalty;
    public UILabel nowHero;
    public UILabel nowSoldier;
    public UILabel nowMoney;
    public UILabel nowFood;
    public UILabel nowWood;

    public UISlider pbHero;             //PB = ProgressBar
    public UISlider pbSoldier;
    public UISlider pbMoney;
    public UISlider pbFood;
    public UISlider pbWood;

    public UILabel lbLevyMoneyInfo;              //征收相关
    public UILabel lbLevyFoodInfo;             //征收相关

    public UILabel nextNeedLevel;
    public UILabel nextNeedProsperity;
    public UILabel nextNeedLoyalty;

    public UISlider pbProsperity;
    public UISlider pbLoyalty;

    public UILabel upRqur_Level;
    public UILabel upRqur_Money;
    public UILabel upRqur_Food;
    public UILabel upRqur_Wood;
    public UILabel upRqur_Pros;
    public UILabel upRqur_Loya;

    public UIButton btnUp;
    public UILabel lbUpInfo;

    // 征收
    public UIButton btLevyNormal;
    public UIButton btLevyForce;
    public UILabel lb_LvLimit_LevyNormal;
    public UILabel lb_LvLimit_LevyForce;
    public UILabel labNormalTimes;
    public UILabel labForceTimes;

    //城府升级喜报
    public UICenterUpWindow winUpMes;

    public UIWindow winChoose;
    public UILabel labLevyCd;
    public UILabel labLevyDeposit;
    public UIButton btnLevyCd;

    public UISprite icoCantNormalLevy;
    public UISprite icoCantForceLevy;
    public UILabel lbLevyForceDeposit;

    public UILabel lbLeveyMoney = null;
    public UILabel lbleveyFood = null;

    //caching
    private CenterData centerData;
    private CenterData centerDataNext;

    private float param;
    private int force;
    private int type;
    #endregion

    #region property for convenience

    private ClientAccount current { get { return AccountSet.Instance.self; } }
    #endregion

    protected override void OnOpen()
    {
        // Subscribed only while the window is open. The matching removal in OnClosed works because
        // delegates with the same target and method compare equal.
        current.attributes.changedEvent += new Attributes.ChangedEvent(OnAccountChanged);
    }

    protected override void OnClosed()
    {
        current.attributes.changedEvent -= new Attributes.ChangedEvent(OnAccountChanged);
    }

    /// <summary>
    /// 刷新界面信息
    /// </summary>
    public override void RefreshInfo()
    {
        // Rank is zero-based here. The rank is the table key, and the player sees rank + 1.
        centerData = _ExcelSet.Instance.centerData.Items[current.rank.ToString()];
        VIP vip = _ExcelSet.Instance.vip.Items[current.vip.ToString()];
        CalcParam calc = _ExcelSet.Instance.calcParam.Items["LevyParam"];
        // Levy yield is rank * calc[0] + calc[1] * prosperity, truncated to int. With rank 4,
        // calc[0] 100, calc[1] 2 and prosperity 50, it is 400 + 100 = 500. Food uses loyalty in
        // place of prosperity.
        lbLeveyMoney.text = ((int)(current.rank * calc[0] + calc[1] * current.prosperity)).ToString();
        lbleveyFood.text = ((int)(current.rank * calc[0] + calc[1] * current.loyalty)).ToString();
        // The last table row has no next step. When rank + 1 passes Count - 1, centerDataNext
        // stays null and the view shows Max.
        if (current.rank + 1 <= _ExcelSet.Instance.centerData.Items.Count - 1)
            centerDataNext = _ExcelSet.Instance.centerData.Items[(current.rank + 1).ToString()];
        else centerDataNext = null;
        labNormalTimes.text = string.Format("{0}/{1}", current.levy, elnovik.xml._XmlSet.Instance.accountParam.levyTimesMax);
        labNormalTimes.color = current.levy > 0 ? Color.green : Color.red;
        labForceTimes.text = string.Format("{0}/{1}", current.levyForce, current.vipRecord.levy);
        labForceTimes.color = current.levyForce > 0 ? Color.green : Color.red;
        // These factors are truncated to int before use, while the totals above multiply the raw
        // float parameters.
        int LevyParam0 = (int)_ExcelSet.Instance.calcParam.Items["LevyParam"][0];
        int LevyParam1 = (int)_ExcelSet.Instance.calcParam.Items["LevyParam"][1];
        lbLevyMoneyInfo.text = string.Format(UITextLib.Text("ui_LevyMoney_Info01"), current.rank + 1, current.rank * LevyParam0, current.prosperity, current.prosperity * LevyParam1);
        lbLevyFoodInfo.text = string.Format(UITextLib.Text("ui_LevyFood_Info01"), current.rank + 1, current.rank * LevyParam0, current.loyalty, current.loyalty * LevyParam1);
        // Every refresh dismisses the money/food choice dialog, including refreshes triggered by
        // account changes after a levy.
        winChoose.Close();

        elnovik.excel.Building building = _ExcelSet.Instance.building.Items[centerData.ExcelID];
        nowName.text = string.Format(UITextLib.Text(centerData.name) + "lv.{0}", current.rank + 1);
        nowProsperity.text = current.prosperity.ToString();
        nowLoyalty.text = current.loyalty.ToString();
        UIMessage.FillInPbText(current.heroNum, current.HeroNumLimit, nowHero, pbHero);
        UIMessage.FillInPbText(current.soldier, centerData.soldier, nowSoldier, pbSoldier);
        UIMessage.FillInPbText(current.money, centerData.money, nowMoney, pbMoney);
        UIMessage.FillInPbText(current.food, centerData.food, nowFood, pbFood);
        UIMessage.FillInPbText(current.wood, centerData.wood, nowWood, pbWood);

        // At max rank this refreshes the levy info and returns before the requirement labels, so
        // those keep whatever they last showed.
        if (centerDataNext == null)
        {
            nowName.text += "(Max)";
            btnUp.isEnabled = false;
            string str = "none";
            nextNeedLevel.text = str;
            nextNeedProsperity.text = str;
            nextNeedLoyalty.text = str;
            RefreshLevyInfo();
            return;
        }

        UIMessage.FillInPbText(current.prosperity, current.prosperityMax, nextNeedProsperity, pbProsperity, false);
        UIMessage.FillInPbText(current.loyalty, current.loyaltyMax, nextNeedLoyalty, pbLoyalty, false);

        // Costs scale the current rank's row, not the next one. Money 1000 with param 1.5 requires
        // 1500. Only the level requirement comes from the next row.
        param = _ExcelSet.Instance.calcParam.Items["UpRankParam"][0];//参数

        // Cached for RankUp, which trusts the result of the last refresh rather than checking
        // again.
        _upEnough_lv = current.level >= centerDataNext.levelNeed;
        _upEnough_money = current.money >= (int)(centerData.money * param);
        _upEnough_food = current.food >= (int)(centerData.food * param);
        _upEnough_wood = current.wood >= (int)(centerData.wood * param);
        _upEnough_pros = current.prosperity >= (int)(centerData.prosperityNeed * param);
        _upEnough_loya = current.loyalty >= (int)(centerData.loyaltyNeed * param);

        btnUp.isEnabled = _upEnough_lv && _upEnough_money && _upEnough_food && _upEnough_wood && _upEnough_pros && _upEnough_loya;

        upRqur_Money.text = UIMessage.BigIntDisplay((int)(centerData.money * param));
        upRqur_Money.color = _upEnough_money ? Color.green : Color.red;

        upRqur_Food.text = UIMessage.BigIntDisplay((int)(centerData.food * param));
        upRqur_Food.color = _upEnough_food ? Color.green : Color.red;

        upRqur_Wood.text = UIMessage.BigIntDisplay((int)(centerData.wood * param));
        upRqur_Wood.color = _upEnough_wood ? Color.green : Color.red;

        upRqur_Level.text = UIMessage.BigIntDisplay(centerDataNext.levelNeed);
        upRqur_Level.color = _upEnough_lv ? Color.green : Color.red;

        upRqur_Pros.text = UIMessage.BigIntDisplay((int)(centerData.prosperityNeed * param));
        upRqur_Pros.color = _upEnough_pros ? Color.green : Color.red;

        upRqur_Loya.text = UIMessage.BigIntDisplay((int)(centerData.loyaltyNeed * param));
        upRqur_Loya.color = _upEnough_loya ? Color.green : Color.red;

        RefreshLevyInfo();
    }

    private bool _upEnough_lv;
    private bool _upEnough_money;
    private bool _upEnough_food;
    private bool _upEnough_wood;
    private bool _upEnough_pros;
    private bool _upEnough_loya;

    /// <summary>
    /// Does nothing unless the last RefreshInfo found every requirement met.
    /// </summary>
    public void RankUp()
    {
        if (_upEnough_lv && _upEnough_money && _upEnough_food && _upEnough_wood && _upEnough_pros && _upEnough_loya)
            current.UpRank(buildPosID);

    }

    private void OnAccountChanged(Attributes attributes, byte key, object oldValue, object newValue)
    {
        // Only the keys listed refresh the view. A rank change also opens the rank-up notice
        // before refreshing.
        switch (key)
        {
            case (byte)elnovik.Account.SyncKey.rank:
                OpenChildWindow(winUpMes);
                RefreshInfo();
                break;
            case (byte)elnovik.Account.SyncKey.landNum:
            case (byte)elnovik.Account.SyncKey.heroNum:
                RefreshInfo();
                break;
            case (byte)elnovik.Account.SyncKey.prosperity:
                RefreshInfo();
                break;
            case (byte)elnovik.Account.SyncKey.loyalty:
                RefreshInfo();
                break;
            case (byte)elnovik.Account.SyncKey.soldier:
                RefreshInfo();
                break;// 兵力改变
            default:
                break;
        }
    }

    public void btnLevyNormal_Click()
    {
        if (current.levy <= 0)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoTimes_LevyNormal"));
            return;
        }
        // force 0 means a normal levy. The choice dialog then sets type (0 money, 1 food) and
        // calls Summon.
        force = 0;
        OpenChildWindow(winChoose);
    }

    public void btnLevyForce_Click()
    {
        if (current.levyForce <= 0)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoTimes_LevyForce"));
            return;
        }
        // The forced levy price grows as uses are spent: (VIP levy count - remaining + 1) * rank.
        // With a VIP count of 5 and rank 3, the first use costs 3 and the third costs 9. At rank 0
        // it is always 0.
        int deposit = (_ExcelSet.Instance.vip.Items[current.vip.ToString()].levy - current.levyForce + 1) * current.rank;
        if (current.deposit < deposit)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));
            return;
        }

        force = 1;
        OpenChildWindow(winChoose);
    }

    public void btnLevyMoney_Click()
    {
        type = 0;
        Summon();
    }

    public void btnLevyFood_Click()
    {
        type = 1;
        Summon();
    }
    public void OnClick_Close()
    {
        winChoose.Close();
    }
    public void OnClick_ClearCd()
    {
        if (current.deposit < elnovik.xml._XmlSet.Instance.accountParam.levyTimesDeposit)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));
            return;
        }
        // Sends mode 3 with type 0 to clear the levy cooldown, priced by levyTimesDeposit.
        current.TakeLevy(3, 0);
    }

    #region summon

    private void Summon()
    {
        // Levying is gated on the rank stored under the levyRank tutor key. The buttons are also
        // hidden in RefreshLevyInfo.
        if (current.rank < _ExcelSet.Instance.tutorKey.Items["levyRank"].level)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoLordLv"));
            return;
        }
        current.TakeLevy(force, type);
    }

    private void RefreshLevyInfo()
    {
        labLevyDeposit.text = elnovik.xml._XmlSet.Instance.accountParam.levyTimesDeposit.ToString();
        labLevyDeposit.color = current.deposit < elnovik.xml._XmlSet.Instance.accountParam.levyTimesDeposit ? Color.red : Color.white;
        // Same price formula as btnLevyForce_Click; keep the two in step.
        int deposit = (_ExcelSet.Instance.vip.Items[current.vip.ToString()].levy - current.levyForce + 1) * current.rank;
        lbLevyForceDeposit.text = deposit.ToString();
        lbLevyForceDeposit.color = current.deposit < deposit ? Color.red : Color.white;

        
        int reqlevel = _ExcelSet.Instance.tutorKey.Items["levyRank"].level;

        if(current.rank < reqlevel)
        {
            // reqlevel + 1 converts the zero-based rank to the level shown to the player.
            lb_LvLimit_LevyNormal.text = string.Format(UITextLib.Text("desc_LvLimit_LevyNormal"), reqlevel+1);
            lb_LvLimit_LevyForce.text = string.Format(UITextLib.Text("desc_LvLimit_LevyForce"), reqlevel+1);

            btLevyForce.gameObject.SetActive(false);
            btLevyNormal.gameObject.SetActive(false);
        }
        else
        {
            lb_LvLimit_LevyNormal.text = string.Empty;
            lb_LvLimit_LevyForce.text = string.Empty;

            btLevyNormal.gameObject.SetActive(true);
            btLevyForce.gameObject.SetActive(true);

            icoCantNormalLevy.enabled = current.levy <= 0;
            // The forced levy is marked unavailable either when no uses remain or when the deposit
            // cannot cover the current price.
            icoCantForceLevy.enabled = current.levyForce <= 0 || current.deposit < deposit;
        }
    }

    protected override void UpdateInfo()
    {

        int reqlevel = _ExcelSet.Instance.tutorKey.Items["levyRank"].level;

        // Below the levy rank the buttons stay hidden as RefreshLevyInfo left them.
        if(current.rank < reqlevel)
        {
            return;
        }

        // While the SummonClear timer runs, the normal levy button is swapped for the
        // cooldown-clear button.
        if (current.timersClone.ContainsKey(TimerType.SummonClear) && current.timersClone[TimerType.SummonClear].value > 0)
        {
            btLevyNormal.gameObject.SetActive(false);
            btnLevyCd.gameObject.SetActive(true);
            // The timer value is in seconds, rounded to whole seconds and shown as a TimeSpan.
            labLevyCd.text = new System.TimeSpan(0, 0, System.Convert.ToInt32((current.timersClone[TimerType.SummonClear].value))).ToString();
        }
        else
        {
            btLevyNormal.gameObject.SetActive(true);
            btnLevyCd.gameObject.SetActive(false);
        }
    }
    #endregion
}
