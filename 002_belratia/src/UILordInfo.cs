using UnityEngine;
using elnovik;
using belratia.client;
using elnovik.excel;
using System;
using elnovik.xml;
using cslib;
using Account = elnovik.Account;

/// <summary>
/// Lord profile tab: account stats, the level and prestige progress bars, and the prestige
/// level-up.
/// </summary>
public class UILordInfo : UIWindow
{
	#region 引用
	public int limitLv;

	public UILabel labEmail;
	public UILabel labName;
	public UILabel labLegio;
	public UILabel labActive;
	public UILabel labAction;
	public UISprite icoLord;
	public UISlider pbExp;
	public UILabel labExp;
	public UILabel labLv;
	public UILabel labVipLv;
	public UILabel labPvpRank;
	public UILabel labPvpScore;
	public UILabel labPvpWin;
	public UILabel labPvpLose;
	public UILabel labPrestigeExp;
	public UILabel labPrestigeLv;
	public UISlider pbPrestigeExp;
	public UIButton btnLevelUp;

    public UILabel labPrestigeName_Cur;
    public UILabel labPrestigeName_Next;
    public UILabel labPrestigeReward_Next;
    public UIWindow winPrestigeLvUp;
    public UILabel labPrompt_Name;
    public UILabel labReward_Cur;

    public GameObject posFx;
	
	#endregion

    ClientAccount current = AccountSet.Instance.current;


    protected override void OnOpen()
    {
        // Paired with the removal in OnClose so a closed window does not refresh on attribute
        // changes.
        AccountSet.Instance.current.attributes.changedEvent += OnAccountChanged;

    }
    protected override void OnClose()
    {
        AccountSet.Instance.current.attributes.changedEvent -= OnAccountChanged;
    }

    public override void RefreshInfo()
    {
        labEmail.text = current.name;
        labName.text = current.nickname;
		labLegio.text = current.luck.ToString();
		labActive.text = current.liveness.ToString();
		labAction.text = current.actionPower.ToString();
		labPvpRank.text = current.compositeRank.ToString();
		labPvpScore.text = current.competition.score.ToString();
		labPvpWin.text = string.Format("win:{0}",current.competition.win);
		labPvpLose.text = string.Format("lose:{0}",current.competition.lose);

		icoLord.spriteName = current.LordIconName();

		// The exp table is keyed by the level as a string, and the level must have a row or the
		// lookup throws.
		AccountExp exp = _ExcelSet.Instance.accountExp.Items[current.level.ToString()];
		FillInPbText(current.exp, exp.exp, labExp, pbExp);

		AccountExp prestigeExp = _ExcelSet.Instance.accountExp.Items[current.prestigeLevel.ToString()];
		FillInPbText(current.prestigeExp, prestigeExp.prestigeExp, labPrestigeExp, pbPrestigeExp);

		labLv.text = current.level.ToString();
		labVipLv.text = current.vip.ToString();
		labPrestigeLv.text = current.prestigeLevel.ToString();
		// The level-up button becomes usable only once prestige exp reaches the amount needed for
		// the current prestige level.
		btnLevelUp.isEnabled = current.prestigeExp >= prestigeExp.prestigeExp;

        labPrestigeName_Cur.text = string.Format("Lv{0}.{1}", current.prestigeLevel, UITextLib.Text("prestigeName_Lv" + current.prestigeLevel));
        // At limitLv the next name and reward show the limit prompt and the level-up button is
        // hidden.
        if (current.prestigeLevel < limitLv)
        {
            labPrestigeName_Next.text = UITextLib.Text("prestigeName_Lv" + (current.prestigeLevel+1));
            labPrestigeReward_Next.text = UITextLib.Text("prestigeReward_Lv" + (current.prestigeLevel + 1));
            btnLevelUp.gameObject.SetActive(true);
        }
        else
        {
            labPrestigeName_Next.text = UITextLib.Text("ui_Prompt_Limit");
            labPrestigeReward_Next.text = UITextLib.Text("ui_Prompt_Limit");
            btnLevelUp.gameObject.SetActive(false);
        }


        labPrompt_Name.text = UITextLib.Text("prestigeName_Lv" + (current.prestigeLevel + 1));
        labReward_Cur.text = UITextLib.Text("prestigeReward_Lv" + (current.prestigeLevel + 1));
    }


    void OnClick_OpenLvUpWindow()
    {
        if (current.prestigeLevel < limitLv)
        {
            // Disabled on open so it cannot be pressed again. RefreshInfo enables it again based
            // on prestige exp.
            btnLevelUp.isEnabled = false;
            FxLibrary.AddFx(posFx, "fxUiShine");
            OpenChildWindow(winPrestigeLvUp);
        }
        
    }

    /// <summary>
    /// Checks the limit again before sending request 27, because the child window can still be on
    /// screen.
    /// </summary>
    void OnClick_PrestigeLvUp()
    {
        
        if (current.prestigeLevel < limitLv)
        {
            CloseChildWindow(winPrestigeLvUp);
            Client.instance.SendRequest((byte)OperationCode.C2S.upPrestige, null);
        }
    }

    /// <summary>
    /// Only keys 28 and 27 redraw the window; key 27 also plays the level-up sound.
    /// </summary>
    void OnAccountChanged(Attributes attributes,byte key, System.Object oldValue, System.Object newValue)
    {
        switch (key)
        {
            case 28:
                {
                    RefreshInfo();
                    break;
                }
            case 27:
                {
                    RefreshInfo();
                    SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxLevelUp"));
                    break;
                }
        }
    }

    /// <summary>
    /// maxValue must not be zero. The 1.0f forces float division, so 30 of 120 fills the bar to
    /// 0.25 rather than 0.
    /// </summary>
    void FillInPbText(int curValue, int maxValue, UILabel lab, UISlider pb)
    {
        lab.text = string.Format("{0}/{1}",curValue, maxValue);
        pb.sliderValue = 1.0f*curValue / maxValue;
    }
    /// <summary>
    /// Any camp other than the three listed returns an empty string.
    /// </summary>
    string CampType()
    {
        switch (current.camp)
        {
            case Account.CampKey.Wei:
                {
                    return UITextLib.Text("ui_Base_Wei");
                }
            case Account.CampKey.Shu:
                 {
                     return UITextLib.Text("ui_Base_Shu");
                 }
            case Account.CampKey.Wu:
                {
                    return UITextLib.Text("ui_Base_Wu");
                }
        }
        return string.Empty;
    }
}
