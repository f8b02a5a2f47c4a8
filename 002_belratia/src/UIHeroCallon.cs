using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using cslib;
using belratia.client;
using System;
using elnovik;

/// <summary>
/// Daily hero-catching event: free and paid attempts, catch progress, and a countdown to local
/// midnight.
/// </summary>
public class UIHeroCallon : UIWindow
{
    public UIActiveteMain winMain;

    //前置条件
    public UILabel labChallangeTimes;
    public UILabel labRecommend_Lv;
    public UILabel labTimes;

    public UISprite icoHero;
    public UILabel lbHeroName;
    public UISprite iconArmy;
    public UISprite icoCamp;
    public UILabel lbHeroProfesser;
    public UILabel labHeroWu;
    public UILabel labHeroTi;
    public UILabel labHeroZhi;
    public UILabel labHeroTong;

    public UILabel lbTimeback;
    public UILabel lbCost;

    public GameObject btActive;
    public GameObject btDisActive;
    public GameObject btSummon;

    public GameObject[] activeUi;
    public GameObject[] disActiveUi;

    private elnovik.excel.Hero _heroData;

    ClientAccount account { get { return AccountSet.Instance.self; } }

    protected override void OnOpen()
    {
        // Asks the server for catch state on every open.
        Client.instance.SendRequest((byte)OperationCode.C2S.queryCatchHero);

        Client.instance.response[OperationCode.S2C.material].Event += Response_Material;
        account.attributes.changedEvent += OnAccountChanged;

        StartCoroutine("UpdateTime");

        lbCost.text = elnovik.xml._XmlSet.Instance.activityConfig.moreCatchDeposit.ToString();
        // The cost turns red when the deposit is below the paid-attempt price.
        lbCost.color = account.deposit < elnovik.xml._XmlSet.Instance.activityConfig.moreCatchDeposit ? Color.red : Color.white;
    }

    protected override void OnClosed()
    {
        Client.instance.response[OperationCode.S2C.material].Event -= Response_Material;
        account.attributes.changedEvent -= OnAccountChanged;
    }

    public override void RefreshInfo()
    {
        _heroData = null;

        // The last matching hero in iteration order wins. If no handbook item is held, the main
        // activity view is shown instead.
        foreach (var h in elnovik.excel._ExcelSet.Instance.hero.Items.Where(h => h.Value.starNum > 0))
        {
            if (account.materialsClone.ContainsKey(h.Value.handbookItem) && account.materialsClone[h.Value.handbookItem].num > 0)
            {
                _heroData = h.Value;
            }
        }

        if (_heroData != null)
        {
            ClientHero.GetHeroTexture(_heroData.id, icoHero);
            lbHeroName.text = ClientHero.GetHeroName(_heroData.id);
            lbHeroProfesser.text = ClientHero.ProfessionName(_heroData.profession);
            iconArmy.spriteName = UIHeroBook.GetIcon(_heroData.soldierType);
            icoCamp.spriteName = UIHeroBook.LordIconName(_heroData.faction);
            labHeroWu.text = _heroData.power.ToString();
            labHeroTi.text = _heroData.strength.ToString();
            labHeroTong.text = _heroData.command.ToString();
            labHeroZhi.text = _heroData.wits.ToString();

            int num = 0;

            if(account.materialsClone.ContainsKey(_heroData.id))
            {
                num = account.materialsClone[_heroData.id].num;
            }

            // The text keys end in 1 to 3, so they exist only for the first three catches.
            if (account.catchHero < 3)
            {
                labChallangeTimes.text = UITextLib.Text("ui_FirstHero_ChallangeTimes_" + (account.catchHero + 1));
                labRecommend_Lv.text = UITextLib.Text("ui_FirstHero_RecommendLv_" + (account.catchHero + 1));
                labTimes.text = string.Format(UITextLib.Text("ui_FirstHero_Times"), account.catchHeroToday, elnovik.xml._XmlSet.Instance.activityConfig.catchHero);
            }

            // Recruiting unlocks once the total catches reach the configured catchHero count.
            RefreshStateInfo(account.catchHero >= elnovik.xml._XmlSet.Instance.activityConfig.catchHero);
        }
        else
        {
            winMain.ShowActive(UIActiveteMain.ActiveType.Action);
        }
    }

    /// <summary>
    /// 刷新按钮相关信息
    /// </summary>
    void RefreshStateInfo(bool summonable)
    {
        if(summonable)
        {
            //可召唤
            btActive.SetActive(false);
            btDisActive.SetActive(false);
            btSummon.SetActive(true);
        }
        else
        {
            btSummon.SetActive(false);
            if (account.catchHeroToday <= 0)
            {
                //今日次数使用完
                btActive.SetActive(false);
                btDisActive.SetActive(true);
            }
            else
            {
                //可用
                btActive.SetActive(true);
                btDisActive.SetActive(false);
            }
        }

        // Entry i is active once more than i catches are done. For example, with catchHero 2,
        // entries 0 and 1 are active. disActiveUi must be at least as long as activeUi.
        for(int i = 0; i < activeUi.Length; i++)
        {
            if(account.catchHero <= i)
            {
                disActiveUi[i].SetActive(true);
                activeUi[i].SetActive(false);
            }
            else
            {
                disActiveUi[i].SetActive(false);
                activeUi[i].SetActive(true);
            }
        }
    }

    private void Response_Material(Dictionary<byte, object> parameters)
    {
        uint accoutID = (uint)(int)parameters[(byte)elnovik.Account.ResponseParameterKey.account];

        if (accoutID != account.id)
        {
            return;
        }
        string item = (string)parameters[(byte)elnovik.Account.ResponseParameterKey.reason];

        int num = (int)parameters[(byte)elnovik.Account.ResponseParameterKey.num];

        if (item.ToLower().IndexOf("hero_") != -1)
        {
            RefreshInfo();
        }
    }

    private void OnAccountChanged(Attributes attributes, byte key, object oldValue, object newValue)
    {
        switch ((elnovik.Account.SyncKey)key)
        {
            case elnovik.Account.SyncKey.catchHero:
            case elnovik.Account.SyncKey.catchHeroToday:
                RefreshInfo();
                break;
        }
    }

    public void Request_Star_Prestige()
    {
        // Mode 0 is the free attempt and needs an attempt left today.
        if (account.catchHeroToday <= 0)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoTimes"));
            return;
        }
        account.RequestHeroStar(0, _heroData.id);
    }

    public void Request_Star_Deposit()
    {
        // Mode 1 is allowed only once today's attempts are used up.
        if (account.catchHeroToday >= 1)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoTimes"));
            return;
        }
        account.RequestHeroStar(1, _heroData.id);
    }

    public void Request_Star_Restore()
    {
        // Mode 2 is paid and needs a deposit of at least moreCatchDeposit.
        if (account.deposit < elnovik.xml._XmlSet.Instance.activityConfig.moreCatchDeposit)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));
            return;
        }
        account.RequestHeroStar(2, _heroData.id);
    }

    private void OnClick_SummonHero()
    {
        // Until the required catches are done, this button makes a free catch instead of
        // recruiting.
        if (account.catchHero < elnovik.xml._XmlSet.Instance.activityConfig.catchHero)
        {
            Request_Star_Prestige();
            return;
        }

        account.RequestHeroExchange(_heroData.id);
    }

    IEnumerator UpdateTime()
    {
        yield return new WaitForSeconds(1);
        NGUITools.SetActive(lbTimeback.gameObject, true);

        // Time left until local midnight. For example, at 22:15:30 it shows 01:44:30.
        lbTimeback.text = new DateTime((DateTime.Now.Date.AddDays(1) - DateTime.Now).Ticks).ToString("HH:mm:ss");
        // Restarts itself, so the label updates about once a second while the coroutine runs.
        StartCoroutine("UpdateTime");
    }
}
