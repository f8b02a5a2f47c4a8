using UnityEngine;

public class UIProsperityInfo : UIWindow
{
	public UILabel lbTimeCD;
	public UILabel lbCost;
	public UILabel lbBuyNum;

	private ClientAccount account { get { return AccountSet.Instance.self; } }

	/// <summary>
	/// Cost turns red when the deposit cannot cover it. The bonus rate is stored as a fraction, so
	/// 0.2 shows as "+20%".
	/// </summary>
	public override void RefreshInfo()
	{
		lbTimeCD.text = GetNextTimeDelay();
		lbBuyNum.text = "+" + (elnovik.xml._XmlSet.Instance.accountParam.BuyProsperityAddRate * 100d).ToString() + "%";
		lbCost.text = account.RecoverProsperityAndLoyaltyCost.ToString();
		lbCost.color = (account.deposit < account.RecoverProsperityAndLoyaltyCost) ? Color.red : Color.white;
	}

	void OnClick()
	{
		if (state == State.Opened)
		{
			Close();
		}
	}

	/// <summary>
	/// Too little deposit closes the window and opens the charge screen. Full prosperity only shows
	/// a tip and leaves the window open.
	/// </summary>
	void OnClick_Buy()
	{
		if (account.deposit < elnovik.xml._XmlSet.Instance.accountParam.BuyProsperityCost)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Store_NeedDeposit"));
			Close();
            Client.instance.JavaRequest_GcShowCharge();
			return;
		}

		if (account.prosperity >= account.prosperityMax)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_WinCenter_Tips"));
			return;
		}

		account.RequestBuyProsperity();

		Close();
	}


	protected override void UpdateInfo()
	{
		lbTimeCD.text = GetNextTimeDelay();

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Close();
		}
	}

	#region 外部函数
	/// <summary>
	/// Seconds until the next restore, with restores at multiples of restTime counted from local
	/// midnight. With restTime 3600 at 10:15:30, 36930 % 3600 is 930, leaving 2670 s, shown as
	/// "0:44:30". The parts are not zero-padded.
	/// </summary>
	string GetNextTimeDelay()
	{
		int delay = (int)(elnovik.xml._XmlSet.Instance.accountParam.restProsperity.restTime -
			System.DateTime.Now.TimeOfDay.TotalSeconds % elnovik.xml._XmlSet.Instance.accountParam.restProsperity.restTime);
        int h = delay / 3600;
        int m = delay % 3600 / 60;
        int s = delay % 3600 % 60;

		return h + ":" + m + ":" + s;
	}
	#endregion 
}
