using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using System;
using UnityEngine;

/// <summary>
/// Events hub window: each tab checkbox selects one child window, and _winDefault/_chkDefault hold
/// the pair that RefreshInfo shows.
/// </summary>
public class UIActiveteMain : UIWindow
{
	public enum ActiveType
	{
		SignIn,
		TreasureHunt,
		GiveHero,
		Action,
		ActivationKey
	}

	public UIActive_TreasureHunt winTreasureHunt;

	public UIActive_GiveHero winGiveHero;

	public UIActive_SignIn02 winSingIn02;

	public UIWindow winFirstCharge;

	public UIResotreAction winAction;

	public UIHeroFirstWindow winFirsthero;

	public UIActivationKey winActivationKey;

	public UIMoreDeposit winMoreDeposit;

	public UIActive_LuckStar winLuckStar;

	public UIActive_InviteCode winInviteCode;

	public UICheckbox chkSingIn;

	public UICheckbox chkTreasureHunt;

	public UICheckbox chkFirstCharge;

	public UICheckbox chkGiveHero;

	public UICheckbox chkAction;

	public UICheckbox chkActivationKey;

	public UICheckbox chkMoreDeposit;

	public UICheckbox chkLuckStar;

	public UICheckbox chkInviteCode;

	public GameObject objDisActive;

	public UILabel lbDisActive;

	private UIWindow _winDefault;

	private UICheckbox _chkDefault;

	private bool _isActive;

	private string _textDisActive;

	public UIGrid gridRoot;

	private UIActiveteMain.ActiveType type;

	private ClientAccount self
	{
		get
		{
			return AccountSet.Instance.self;
		}
	}

	/// <summary>
	/// Handlers are added on open and removed in OnClosed, so each open adds exactly one
	/// subscription per tab. Removal works because delegates built from the same method and target
	/// compare equal.
	/// </summary>
	protected override void OnOpen()
	{
		chkSingIn.onStateChange += new UICheckbox.OnStateChange(OnCheckSingIn);
		chkTreasureHunt.onStateChange += new UICheckbox.OnStateChange(OnCheckTreasureHunt);
		chkFirstCharge.onStateChange += new UICheckbox.OnStateChange(OnCheckFirstCharge);
		chkGiveHero.onStateChange += new UICheckbox.OnStateChange(OnCheckGiveHero);
		chkAction.onStateChange += new UICheckbox.OnStateChange(OnCheckAction);
		chkActivationKey.onStateChange += new UICheckbox.OnStateChange(OnCheckActivationKey);
		chkMoreDeposit.onStateChange += new UICheckbox.OnStateChange(OnCheckMoreDeposit);
		chkLuckStar.onStateChange += new UICheckbox.OnStateChange(OnCheckLuckStar);
		chkInviteCode.onStateChange += new UICheckbox.OnStateChange(OnCheckInviteCode);
	}

	protected override void OnClosed()
	{
		chkSingIn.onStateChange -= new UICheckbox.OnStateChange(OnCheckSingIn);
		chkTreasureHunt.onStateChange -= new UICheckbox.OnStateChange(OnCheckTreasureHunt);
		chkFirstCharge.onStateChange -= new UICheckbox.OnStateChange(OnCheckFirstCharge);
		chkGiveHero.onStateChange -= new UICheckbox.OnStateChange(OnCheckGiveHero);
		chkAction.onStateChange -= new UICheckbox.OnStateChange(OnCheckAction);
		chkActivationKey.onStateChange -= new UICheckbox.OnStateChange(OnCheckActivationKey);
		chkMoreDeposit.onStateChange -= new UICheckbox.OnStateChange(OnCheckMoreDeposit);
		chkLuckStar.onStateChange -= new UICheckbox.OnStateChange(OnCheckLuckStar);
		chkInviteCode.onStateChange -= new UICheckbox.OnStateChange(OnCheckInviteCode);
	}

	/// <summary>
	/// SignIn has no case here and falls to the default, the Action tab. The chosen pair is only
	/// recorded here; RefreshInfo opens it once the window is open.
	/// </summary>
	public void ShowActive(UIActiveteMain.ActiveType activeType)
	{
		switch (activeType)
		{
		case UIActiveteMain.ActiveType.TreasureHunt:
			this._winDefault = this.winTreasureHunt;
			this._chkDefault = this.chkTreasureHunt;
			break;
		case UIActiveteMain.ActiveType.GiveHero:
			this._winDefault = this.winGiveHero;
			this._chkDefault = this.chkGiveHero;
			break;
		case UIActiveteMain.ActiveType.ActivationKey:
			this._winDefault = this.winActivationKey;
			this._chkDefault = this.chkActivationKey;
			break;
		case UIActiveteMain.ActiveType.Action:
			this._winDefault = this.winAction;
			this._chkDefault = this.chkAction;
			break;
		default:
			this._winDefault = this.winAction;
			this._chkDefault = this.chkAction;
			break;
		}
		base.Open();
	}

	/// <summary>
	/// Steps run in order: close the children, set tab visibility, lay out the grid, then check the
	/// selected tab. A tab hidden in this pass is no longer active and falls back to Action.
	/// </summary>
	public override void RefreshInfo()
	{
		this.CloseAllChildWindow();
		// The first-charge tab shows only while paid is zero or less.
		this.chkFirstCharge.gameObject.SetActive(this.self.paid <= 0);
		// The treasure tab needs the account level to reach the level of the "treasure" tutor key.
		this.chkTreasureHunt.gameObject.SetActive(this.self.level >= _ExcelSet.Instance.tutorKey.Items["treasure"].level);
		// The extra-deposit tab stays visible while its event is running or while the account
		// still holds a moreDeposit amount.
		if (_XmlSet.Instance.activityConfig.depositMore.endTime > DateTime.Now || this.self.moreDeposit > 0)
		{
			this.chkMoreDeposit.gameObject.SetActive(true);
		}
		else
		{
			this.chkMoreDeposit.gameObject.SetActive(false);
		}
		this.gridRoot.Reposition();
		// Falls back to Action when no tab was chosen or the chosen tab is hidden.
		if (this._chkDefault == null || !this._chkDefault.gameObject.activeInHierarchy)
		{
			this._winDefault = this.winAction;
			this._chkDefault = this.chkAction;
		}
		// An already checked tab is opened directly. Otherwise setting isChecked raises
		// onStateChange, and its handler calls RefreshInfo again. That second pass finds the tab
		// checked and opens the window.
		if (this._chkDefault.isChecked)
		{
			base.OpenChildWindow(this._winDefault);
		}
		else
		{
			this._chkDefault.isChecked = true;
		}
	}

	/// <summary>
	/// Each tab handler acts only on the checked state. The unchecked event from the tab just left
	/// is ignored.
	/// </summary>
	private void OnCheckSingIn(bool isChecked)
	{
		if (isChecked)
		{
			UIMessage.SelectedShow(this.chkSingIn.gameObject);
			this._winDefault = this.winSingIn02;
			this._chkDefault = this.chkSingIn;
			this.RefreshInfo();
		}
	}

	private void OnCheckTreasureHunt(bool isChecked)
	{
		if (isChecked)
		{
			UIMessage.SelectedShow(this.chkTreasureHunt.gameObject);
			this._winDefault = this.winTreasureHunt;
			this._chkDefault = this.chkTreasureHunt;
			this.RefreshInfo();
		}
	}

	private void OnCheckFirstCharge(bool isChecked)
	{
		if (isChecked)
		{
			UIMessage.SelectedShow(this.chkFirstCharge.gameObject);
			this._winDefault = this.winFirstCharge;
			this._chkDefault = this.chkFirstCharge;
			this.RefreshInfo();
		}
	}

	private void OnCheckGiveHero(bool isChecked)
	{
		if (isChecked)
		{
			UIMessage.SelectedShow(this.chkGiveHero.gameObject);
			this._winDefault = this.winGiveHero;
			this._chkDefault = this.chkGiveHero;
			this.RefreshInfo();
		}
	}

	private void OnCheckAction(bool isChecked)
	{
		if (isChecked)
		{
			UIMessage.SelectedShow(this.chkAction.gameObject);
			this._winDefault = this.winAction;
			this._chkDefault = this.chkAction;
			this.RefreshInfo();
		}
	}

	private void OnCheckActivationKey(bool isChecked)
	{
		if (isChecked)
		{
			UIMessage.SelectedShow(this.chkActivationKey.gameObject);
			this._winDefault = this.winActivationKey;
			this._chkDefault = this.chkActivationKey;
			this.RefreshInfo();
		}
	}

	private void OnCheckMoreDeposit(bool isChecked)
	{
		if (isChecked)
		{
			UIMessage.SelectedShow(this.chkMoreDeposit.gameObject);
			this._winDefault = this.winMoreDeposit;
			this._chkDefault = this.chkMoreDeposit;
			this.RefreshInfo();
		}
	}

	private void OnCheckLuckStar(bool isChecked)
	{
		if (isChecked)
		{
			UIMessage.SelectedShow(this.chkLuckStar.gameObject);
			this._winDefault = this.winLuckStar;
			this._chkDefault = this.chkLuckStar;
			this.RefreshInfo();
		}
	}

	private void OnCheckInviteCode(bool isChecked)
	{
		if (isChecked)
		{
			UIMessage.SelectedShow(this.chkInviteCode.gameObject);
			this._winDefault = this.winInviteCode;
			this._chkDefault = this.chkInviteCode;
			this.RefreshInfo();
		}
	}
}
