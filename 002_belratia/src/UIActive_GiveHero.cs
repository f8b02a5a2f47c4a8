using System;
using UnityEngine;

using System.Linq;
using System.Collections.Generic;
using belratia.client;
using elnovik.xml;
using cslib;
using elnovik.excel;

public class UIActive_GiveHero : UIWindow
{
    //栏位1
    public UILabel labWu1;
    public UILabel labTi1;
    public UILabel labTong1;
    public UILabel labZhi1;
    public UILabel labName1;
    public UISprite spHero1;
    public UIButton btnChoose1;
    //栏位2
    public UILabel labWu2;
    public UILabel labTi2;
    public UILabel labTong2;
    public UILabel labZhi2;
    public UILabel labName2;
    public UISprite spHero2;
    public UIButton btnChoose2;

    public UIButton btnUp;
    public UIButton btnDown;
    public UISlider sdPaid;
    public UILabel lbSliderPaid;
    public UILabel lbDesc;



    public GameObject haveActive;
    public GameObject notActive;
    public UILabel lbNotActive;
    public UILabel lbNotActiveHero;
    public UILabel lbTimeInfo;

    ClientAccount _selfAccount { get { return AccountSet.Instance.current; } }
    int _currentId = 1;
    /// <summary>
    /// 1-based tier index into rmbReward.rewards, clamped to [1, Count]. With Count 3, setting 5
    /// gives 3 and setting 0 gives 1.
    /// </summary>
    private int CurrentId
    {
        get
        {
            return _currentId;
        }

        set
        {
            _currentId = value;
            if (_currentId <= 1)
            {
                _currentId = 1;
            }
            else if (_currentId >= elnovik.xml._XmlSet.Instance.rmbReward.rewards.Count)
            {
                _currentId = elnovik.xml._XmlSet.Instance.rmbReward.rewards.Count;
            }
        }
    }
    public override void Open()
    {
        Client.instance.response[(elnovik.OperationCode.S2C)(elnovik.OperationCode.S2C.rmbRewardComplete)].Event += RmbRewardComplete;
        Client.instance.response[elnovik.OperationCode.S2C.account].Event += Response_Account;

        base.Open();
    }

    public override void Close()
    {
        Client.instance.response[(elnovik.OperationCode.S2C)(elnovik.OperationCode.S2C.rmbRewardComplete)].Event -= RmbRewardComplete;
        Client.instance.response[elnovik.OperationCode.S2C.account].Event -= Response_Account;
        base.Close();
    }

    /// <summary>
    /// Redraws the current tier only when the update carries paidActive.
    /// </summary>
    public void Response_Account(Dictionary<byte, object> param)
    {
        if (param.ContainsKey((byte)elnovik.Account.SyncKey.paidActive))
        {
            Show(CurrentId);
        }
    }

    //充值领奖回包
    public void RmbRewardComplete(Dictionary<byte, object> parameters)
    {

        // Slot 0 is the chosen hero type. The intro text gets the hero's name only when the
        // account already holds that hero.
        string heroType = (string)parameters[(byte)0];
        UIMissionChat chat = UIManager.instance.winMissionChat;

        string str = UITextLib.Text("ui_HeroChat_SelfIntro");
        var hero = AccountSet.Instance.current.FindHero(heroType);
        if (hero != null)
            str = string.Format(str, UITextLib.Text(elnovik.excel._ExcelSet.Instance.hero.Items[hero.id].name));

        chat.StartChat(str, heroType);
    }

    public override void RefreshInfo()
    {
        // Null rewards means no event is running. The panel then shows the next event's start date
        // and the two heroes of its first tier.
        if (elnovik.xml._XmlSet.Instance.rmbReward.rewards == null)
        {
            NGUITools.SetActive(haveActive, false);
            NGUITools.SetActive(notActive, true);
            if (elnovik.xml._XmlSet.Instance.rmbReward.NextActive.Count > 0)
            {
                lbNotActive.text =  elnovik.xml._XmlSet.Instance.rmbReward.NextActive[0].beginTime.ToString("yyyy-MM-dd");
                lbNotActiveHero.text = string.Format("{0}、{1}", ClientHero.GetHeroName(elnovik.xml._XmlSet.Instance.rmbReward.NextActive[0].rewards[0].heros[0]), ClientHero.GetHeroName(elnovik.xml._XmlSet.Instance.rmbReward.NextActive[0].rewards[0].heros[1]));
                lbNotActiveHero.text = string.Format("{0}、{1}", ClientHero.GetHeroName(elnovik.xml._XmlSet.Instance.rmbReward.NextActive[0].rewards[0].heros[0]), ClientHero.GetHeroName(elnovik.xml._XmlSet.Instance.rmbReward.NextActive[0].rewards[0].heros[1]));
            }
        }
        else
        {
            NGUITools.SetActive(haveActive, true);
            NGUITools.SetActive(notActive, false);
            Show(CurrentId);
        }
    }

    public void Show(int cid)
    {
        // cid is 1-based, so cid 1 is the first tier.
        var reward = elnovik.xml._XmlSet.Instance.rmbReward.rewards.ToArray()[cid - 1];
        // rewardable and rewarded are written onto the shared reward object, so they stay set
        // after this call.
        if (_selfAccount.paidActive >= reward.min)
        {
            reward.rewardable = true;
        }
        else
        {
            reward.rewardable = false;
        }
        // payrewarded is a comma list of claimed reward ids, matched as whole entries. "1,12"
        // matches ids 1 and 12 but not 2.
        if (_selfAccount.payrewarded.Split(',').Contains(reward.id.ToString()))
        {
            reward.rewarded = true;
        }
        else
        {
            reward.rewarded = false;
        }

        // Each tier must list at least two heroes, and both must exist in the hero table.
        elnovik.excel.Hero hero1Excel = elnovik.excel._ExcelSet.Instance.hero.Items[reward.heros[0]];
        elnovik.excel.Hero hero2Excel = elnovik.excel._ExcelSet.Instance.hero.Items[reward.heros[1]];

        labWu1.text = cslib.Math.RoundInt(hero1Excel.power).ToString();
        labTi1.text = cslib.Math.RoundInt(hero1Excel.strength).ToString();
        labTong1.text = cslib.Math.RoundInt(hero1Excel.command).ToString();
        labZhi1.text = cslib.Math.RoundInt(hero1Excel.wits).ToString();
        labName1.text = belratia.client.ClientHero.GetHeroName(hero1Excel.id);
        belratia.client.ClientHero.GetHeroTexture(hero1Excel.id, spHero1);

        labWu2.text = cslib.Math.RoundInt(hero2Excel.power).ToString();
        labTi2.text = cslib.Math.RoundInt(hero2Excel.strength).ToString();
        labTong2.text = cslib.Math.RoundInt(hero2Excel.command).ToString();
        labZhi2.text = cslib.Math.RoundInt(hero2Excel.wits).ToString();
        labName2.text = belratia.client.ClientHero.GetHeroName(hero2Excel.id);
        belratia.client.ClientHero.GetHeroTexture(hero2Excel.id, spHero2);

        btnChoose1.gameObject.SetActive(!reward.rewarded);
        btnChoose2.gameObject.SetActive(!reward.rewarded);
        btnChoose1.isEnabled = reward.rewardable;
        btnChoose2.isEnabled = reward.rewardable;
        lbTimeInfo.text = elnovik.xml._XmlSet.Instance.rmbReward.CurrentActive.endTime.ToString("yyyy-MM-dd");

        btnUp.gameObject.SetActive(true);
        btnDown.gameObject.SetActive(true);


        // The up arrow hides on the first tier and the down arrow on the last.
        if (cid <= 1)
        {
            btnUp.gameObject.SetActive(false);
        }
        if (cid >= elnovik.xml._XmlSet.Instance.rmbReward.rewards.Count)
        {
            btnDown.gameObject.SetActive(false);
        }

        if (!reward.rewarded)
        {
            // The text key ends in the tier number. For example, tier 2 uses "Activity_Hero2".
            lbDesc.text = UITextLib.Text("Activity_Hero" + cid);
            lbDesc.color = Color.white;
        }
        else
        {
            lbDesc.text = UITextLib.Text("ui_Prompt_Rewarded");
            lbDesc.color = Color.green;
        }

        // Fill ratio of paid amount to tier minimum. Paid 50 against min 200 gives 0.25. Amounts
        // above the minimum give more than 1.
        sdPaid.sliderValue = 1.0f * _selfAccount.paidActive / reward.min;
        lbSliderPaid.text = string.Format("{0}/{1}", _selfAccount.paidActive, reward.min);

    }
    public void Show_Up()
    {
        CurrentId--;
        Show(CurrentId);
    }
    public void Show_Down()
    {
        CurrentId++;
        Show(CurrentId);
    }

    /// <summary>
    /// The button's paramInt selects the hero within the tier currently shown.
    /// </summary>
    public void ChooseHero(GameObject go)
    {
        UIButtonMessageParam param = go.GetComponent<UIButtonMessageParam>();

        int rewardIndex = param.paramInt;
        var reward = elnovik.xml._XmlSet.Instance.rmbReward.rewards.ToArray()[CurrentId - 1];

        _selfAccount.QueryRmbReward(reward.id, rewardIndex);
    }
}
