using UnityEngine;
using System.Collections.Generic;

using cslib;
using elnovik;
using elnovik.xml;
using elnovik.excel;
using belratia.client;
using Hero = elnovik.excel.Hero;

/// <summary>
/// Detail window for one hero: stats, fragment progress toward recruiting, and three slots where
/// other fragments are placed to combine.
/// </summary>
public class UIHeroBook : UIWindow
{
    public UIHeroStarListWindow winStarList;
    public UIHeroCombineStarWindow winCombineStar;

    public List<GameObject> btns = new List<GameObject>();
    public List<UISprite> icos = new List<UISprite>();
    public List<UISprite> heroIcos = new List<UISprite>();
    public List<UILabel> nums = new List<UILabel>();
    public List<UILabel> names = new List<UILabel>();

    /// <summary>
    /// Slot index 0 to 2 mapped to a material id; an empty string marks an unfilled slot. OnOpen
    /// seeds all three keys, so OnClick_Ok always checks three slots.
    /// </summary>
    public Dictionary<int, string> materials = new Dictionary<int, string>(3);
    GridItemBuffer<UIHeroStarElement> itemBuffer = new GridItemBuffer<UIHeroStarElement>();

    public UIButton btnSummon;
    public UIButton btnOk;

    public UILabel labThisNum;
    public UISprite icoHero;
    public UILabel lbHeroName;
    public UISprite iconArmy;
    public UISprite icoCamp;
    public UILabel lbHeroProfesser;
    public UILabel labHeroWu;
    public UILabel labHeroTi;
    public UILabel labHeroZhi;
    public UILabel labHeroTong;

    public GameObject posFx;
    string _heroID;
    public UIStarLevel uiStarLevel;
    public UISlider pbStar;
    ClientAccount account = AccountSet.Instance.current;

    #region property
    /// <summary>
    /// Valid only after Show has set _heroID.
    /// </summary>
    public Hero CurrentHero { get { return _ExcelSet.Instance.hero.Items[_heroID]; } }
    #endregion

    /// <summary>
    /// The id must be set before Open so that OnOpen and RefreshInfo read this hero.
    /// </summary>
    public void Show(string heroID)
    {
        _heroID = heroID;
        Open();
    }

    #region window
    UnityEngine.GameObject _fx;
    protected override void OnOpen()
    {
        // play fx:
        if (_fx == null)
        {
            // The effect is created on the first open and only replayed afterwards, so repeated
            // opens do not stack copies.
            _fx = FxLibrary.AddFx(posFx, "fxGetReward");
        }
        else
        {
            _fx.GetComponent<ParticleSystem>().Play();
        }

        // Close removes this handler again. A new delegate instance for the same target and method
        // compares equal, so the removal matches.
        Client.instance.response[OperationCode.S2C.material].Event += new Client.ResponseHandler.EventWrapper.ResponseEvent(Response_Material);

        // clear
        RemoveValues(materials);
        winCombineStar.Open();
    }

    public override void Close()
    {
        Client.instance.response[OperationCode.S2C.material].Event -= new Client.ResponseHandler.EventWrapper.ResponseEvent(Response_Material);
        base.Close();
    }

    UnityEngine.GameObject _fxGetHeroStar;
    /// <summary>
    /// Runs for every Common response while open. It re-reads the account, plays the sound and
    /// replays the effect on the OK button.
    /// </summary>
    public void Response_Material(Dictionary<byte, object> paramters)
    {
        RefreshInfo();

        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxProgressEnd"));

        if (_fxGetHeroStar == null)
        {
            _fxGetHeroStar = FxLibrary.AddFx(btnOk.gameObject, "fxGetHeroStar");
        }
        else
        {
            _fxGetHeroStar.GetComponent<ParticleSystem>().Play();
        }
    }

    public override void RefreshInfo()
    {
        // update account information:
        account = AccountSet.Instance.current;

        // update this hero info:
        Hero thisHero = _ExcelSet.Instance.hero.Items[_heroID];

        ClientHero.GetHeroTexture(_heroID, icoHero);
        lbHeroName.text = ClientHero.GetHeroName(_heroID);
        lbHeroProfesser.text = ClientHero.ProfessionName(thisHero.profession);
        iconArmy.spriteName = GetIcon(thisHero.soldierType);
        icoCamp.spriteName = LordIconName(thisHero.faction);
        labHeroWu.text = thisHero.power.ToString();
        labHeroTi.text = thisHero.strength.ToString();
        labHeroTong.text = thisHero.command.ToString();
        labHeroZhi.text = thisHero.wits.ToString();

        // 1f forces float division, so a partial amount is not truncated to 0. For example, 12
        // held against exchangeNum 30 gives 0.4.
        pbStar.sliderValue = 1f * (account.materialsClone.ContainsKey(_heroID) ? account.materialsClone[_heroID].num : 0) / _ExcelSet.Instance.hero.Items[_heroID].exchangeNum;

        // Summon is offered only when enough fragments are held and the hero is not owned. The
        // combine controls are hidden in that case.
        if (account.materialsClone.ContainsKey(_heroID) && account.materialsClone[_heroID].num >= _ExcelSet.Instance.hero.Items[_heroID].exchangeNum && !account.heroesClone.ContainsKey(_heroID))
        {
            NGUITools.SetActive(btnSummon.gameObject, true);

            // if can enable summon, disable the ok button:
            NGUITools.SetActive(btnOk.gameObject, false);
            NGUITools.SetActive(labThisNum.gameObject, false);

            foreach (GameObject obj in btns)
            {
                NGUITools.SetActive(obj, false);
            }
        }
        else
        {
            NGUITools.SetActive(btnSummon.gameObject, false);
            NGUITools.SetActive(btnOk.gameObject, true);
            NGUITools.SetActive(labThisNum.gameObject, true);
            foreach (GameObject obj in btns)
            {
                NGUITools.SetActive(obj, true);
            }

            foreach (var element in materials)
            {
                // A slot stays filled only while its fragment is still held. A spent slot goes
                // blank with count 0.
                if (!string.IsNullOrEmpty(element.Value) && account.materialsClone.ContainsKey(element.Value) && account.materialsClone[element.Value].num > 0)
                {
                    icos[element.Key].spriteName = _ExcelSet.Instance.material.Items[element.Value].icon;
                    nums[element.Key].text = account.materialsClone[element.Value].num.ToString();
                    names[element.Key].text = UITextLib.Text(_ExcelSet.Instance.material.Items[element.Value].name);
                    // The material id is used as a hero key, so a fragment id must equal its
                    // hero's id.
                    heroIcos[element.Key].spriteName = _ExcelSet.Instance.hero.Items[element.Value].prefab;

                    NGUITools.SetActive(icos[element.Key].gameObject, true);
                    NGUITools.SetActive(heroIcos[element.Key].gameObject, true);
                }
                else
                {
                    icos[element.Key].spriteName = string.Empty;
                    nums[element.Key].text = "0";
                    names[element.Key].text = string.Empty;
                    NGUITools.SetActive(icos[element.Key].gameObject, false);
                    NGUITools.SetActive(heroIcos[element.Key].gameObject, false);
                }
            }

            if (account.materialsClone.ContainsKey(_heroID))
            {
                labThisNum.text = account.materialsClone[_heroID].num.ToString();
            }
            else
            {
                labThisNum.text = "0";
            }
            // Shown as held/needed, for example "12/30".
            labThisNum.text = string.Format("{0}/{1}", labThisNum.text, _ExcelSet.Instance.hero.Items[_heroID].exchangeNum);

            // Both counts are set to starLimit, so every star is lit.
            uiStarLevel.AllStarCount = thisHero.starLimit;
            uiStarLevel.LightStarCount = thisHero.starLimit;
            uiStarLevel.Refresh();
        }

    }

    /// <summary>
    /// Soldier types come in pairs that share one icon. Any type outside 0 to 9 gives an empty
    /// sprite name.
    /// </summary>
    public static string GetIcon(int type)
    {
        switch (type)
        {
            case 0:
            case 1:
                return "IcoDunJiaSoldier";
            case 2:
            case 3:
                return "IcoCheNuSoldier";
            case 4:
            case 5:
                return "IcoQiangChuiSoldier";
            case 6:
            case 7:
                return "IcoQiChengSoldier";
            case 8:
            case 9:
                return "IcoFaShuSoldier";
        }
        return string.Empty;
    }

    /// <summary>
    /// Any other faction id, including null, falls back to Ico_Freshman.
    /// </summary>
    public static string LordIconName(string factionID)
    {
        if (factionID == "Faction_WeiGuo")
        {
            return "Ico_CampWei";
        }
        else if (factionID == "Faction_ShuGuo")
        {
            return "Ico_CampShu";
        }
        else if (factionID == "Faction_WuGuo")
        {
            return "Ico_CampWu";
        }
        else if (factionID == "Faction_QunXiong")
        {
            return "Ico_CampOthers";
        }
        else
            return "Ico_Freshman";
    }
    #endregion

    #region UI Input
    void btn_Close()
    {
        Close();
    }
    #endregion

    /// <summary>
    /// Slot chosen in ShowList; OnElementCheck fills it after a pick from the list.
    /// </summary>
    public int index;
    #region HeroStarList
    /// <summary>
    /// Stores the picked fragment in the current slot, then swaps the list window back to the
    /// combine window.
    /// </summary>
    public void OnElementCheck(string mid)
    {
        if (materials.ContainsKey(index))
        {
            materials[index] = mid;
        }
        else
        {
            materials.Add(index, mid);
        }
        RefreshInfo();
        winStarList.Close();
        winCombineStar.Open();
    }
    #endregion


    #region message
    public void OnClick_Ok()
    {
        // When the hero is already owned and enough of its fragments are held, combining is
        // refused.
        if (account.heroesClone.ContainsKey(_heroID) && account.materialsClone.ContainsKey(_heroID) && account.materialsClone[_heroID].num >= _ExcelSet.Instance.hero.Items[_heroID].exchangeNum)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_HeroStar_More"));
            return;
        }

        List<string> list = new List<string>();
        // Every slot must hold a fragment that is still held. One empty or spent slot aborts the
        // whole request with a warning.
        foreach (var element in materials)
        {
            if (!account.materialsClone.ContainsKey(element.Value) || account.materialsClone[element.Value].num <= 0)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_NotEmapty_HeroStar"));
                SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("Warning"));
                return;
            }
            list.Add(element.Value);
        }
        AccountSet.Instance.self.RequestCombinHeroStar(_heroID, list);
        list.Clear();
    }

    int maxCount = 3;
    /// <summary>
    /// The window closes whether or not the exchange request was sent.
    /// </summary>
    public void OnClick_Summon()
    {
        if (account.heroesClone.ContainsKey(_heroID))
        {
            UIMessage.instance.SendMes(string.Format(UITextLib.Text("ui_HeroStar_AlreadyHaved"), ClientHero.GetHeroName(_heroID)));
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("Warning"));
            return;
        }
        if (account.materialsClone.ContainsKey(_heroID) && account.materialsClone[_heroID].num >= _ExcelSet.Instance.hero.Items[_heroID].exchangeNum)
        {
            account.RequestHeroExchange(_heroID);
        }
        else
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_HeroStar_NotEnought"));
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("Warning"));
        }

        Close();
    }

    void ShowList(GameObject go)
    {
        // The list opens only if at least one fragment qualifies for a slot.
        if (!CheckStar())
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Not_HeroStar"));
            return;
        }

        UIButtonMessageParam param = go.GetComponent<UIButtonMessageParam>();
        index = param.paramInt;
        winCombineStar.Close();
        winStarList.Open();
    }

    void RemoveValues(Dictionary<int, string> dic)
    {
        dic[0] = string.Empty;
        dic[1] = string.Empty;
        dic[2] = string.Empty;
    }

    /// <summary>
    /// A fragment qualifies when its template tag is 5 and it is held. It must also belong to a
    /// hero of the same quality but a different hero, and not already sit in a slot. Its id is
    /// looked up as a hero id.
    /// </summary>
    bool CheckStar()
    {
        bool bo = false;
        foreach (elnovik.Material materal in account.materialsClone.Values)
        {
            if (materal.template != null && materal.template.tag == 5 && materal.num > 0)
            {
                Hero hero = _ExcelSet.Instance.hero.Items[materal.id];

                if (hero.quality == CurrentHero.quality && hero.id != CurrentHero.id && !materials.ContainsValue(materal.id))
                {
                    bo = true;
                    break;
                }
            }
        }
        return bo;
    }
    #endregion
}
