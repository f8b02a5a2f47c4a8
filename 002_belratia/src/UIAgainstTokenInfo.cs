using belratia.client;
using elnovik;
using elnovik.xml;
using System;
using UnityEngine;

public class UIAgainstTokenInfo : UIWindow
{
	public UILabel lbTimeCD;

	public UILabel lbBuyTimes;

	public UILabel lbCost;

	public UILabel lbBuyNum;

	private ClientAccount account
	{
		get
		{
			return AccountSet.Instance.self;
		}
	}

	public override void RefreshInfo()
	{
		this.lbTimeCD.text = this.GetNextTimeDelay();
		// Purchases left today: the daily maximum minus those already bought.
		this.lbBuyTimes.text = (_XmlSet.Instance.accountParam.maxBuyTaoFaLingCount - this.account.buyTaoFaLingCount).ToString();
		this.lbBuyNum.text = "+" + _XmlSet.Instance.accountParam.numBuyOneTaoFaLing.ToString();
		this.lbCost.text = this.account.BuyTaoFaLingCostDeposit.ToString();
		this.lbCost.color = ((this.account.deposit >= this.account.BuyTaoFaLingCostDeposit) ? Color.white : Color.red);
	}

	private void OnClick()
	{
		if (this.state == UIWindow.State.Opened)
		{
			this.Close();
		}
	}

	/// <summary>
	/// Checks run in this order. A short deposit closes the window and opens charging. Next come
	/// the daily purchase cap and then the VIP token cap. The request is sent only if all three
	/// pass.
	/// </summary>
	private void OnClick_Buy()
	{
		if (this.account.deposit < this.account.BuyTaoFaLingCostDeposit)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Store_NeedDeposit"));
			this.Close();
			Client.instance.JavaRequest_GcShowCharge();
			return;
		}
		if (this.account.buyTaoFaLingCount >= _XmlSet.Instance.accountParam.maxBuyTaoFaLingCount)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_NoCountToday"));
			return;
		}
		if (this.account.againstToken >= this.account.vipRecord.token)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_WinCenter_Tips"));
			return;
		}
		this.account.RequestBuyTaoFaLing();
		this.Close();
	}

	/// <summary>
	/// Runs every frame: keeps the countdown current and closes on Escape.
	/// </summary>
	protected override void UpdateInfo()
	{
		this.lbTimeCD.text = this.GetNextTimeDelay();
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			this.Close();
		}
	}

	private string GetNextTimeDelay()
	{
		// Seconds until the next multiple of restTime since midnight. For example, with restTime
		// 3600 at 01:30:00 the result is 3600 - 5400 % 3600 = 1800, shown as "0:30:0". Fields are
		// not zero-padded.
		int num = (int)((double)_XmlSet.Instance.accountParam.restTaoFaLing.restTime - DateTime.Now.TimeOfDay.TotalSeconds % (double)_XmlSet.Instance.accountParam.restTaoFaLing.restTime);
		int num2 = num / 3600;
		int num3 = num % 3600 / 60;
		int num4 = num % 3600 % 60;
		return num2 + ":" + num3 + ":" + num4;
	}
}
