using System;
using System.Collections.Generic;
using System.Collections;
using elnovik.xml;
using elnovik;
using UnityEngine;

/// <summary>
/// Daily and nightly restore bonus. restoreTimes[0] is the day window and [1] the night window.
/// </summary>
public class UIResotreAction : UIWindow
{
	public UIButton btnDay;
	public UIButton btnNight;

	public UILabel labDayBegin;
	public UILabel labDayEnd;
	public UILabel labNightBegin;
	public UILabel labNightEnd;
	public UILabel labDayMsg;
	public UILabel labNightMsg;

	ClientAccount account { get { return AccountSet.Instance.current; } }

	protected override void OnOpen()
	{
	    Client.instance.response[OperationCode.S2C.account].Event += Response_Account_Action;
	}

    protected override void OnClosed()
    {
        Client.instance.response[OperationCode.S2C.account].Event -= Response_Account_Action;
    }

	/// <summary>
	/// Account responses refresh the buttons, for example after a claim sets the flag.
	/// </summary>
	public void Response_Account_Action (Dictionary<byte, object> paramters)
	{
		RefreshInfo();
	}
	public override void RefreshInfo()
	{
		labDayBegin.text = _XmlSet.Instance.activityConfig.restoreTimes[0].beginTime.ToString("HH:mm");
		labDayEnd.text = _XmlSet.Instance.activityConfig.restoreTimes[0].endTime.ToString("HH:mm");
		labNightBegin.text = _XmlSet.Instance.activityConfig.restoreTimes[1].beginTime.ToString("HH:mm");
		labNightEnd.text = _XmlSet.Instance.activityConfig.restoreTimes[1].endTime.ToString("HH:mm");
		// A button shows only inside its window, with inclusive bounds, and only while its flag is
		// not 1 (already claimed). Only the time of day is compared, so a window must not cross
		// midnight.
		if (DateTime.Now.TimeOfDay.TotalSeconds < _XmlSet.Instance.activityConfig.restoreTimes[0].beginTime.TimeOfDay.TotalSeconds ||
		     DateTime.Now.TimeOfDay.TotalSeconds > _XmlSet.Instance.activityConfig.restoreTimes[0].endTime.TimeOfDay.TotalSeconds ||
		     account.restoreDay == 1)
		   {
			btnDay.gameObject.SetActive(false);
		   }
		else
		   {
			btnDay.gameObject.SetActive(true);
		   }
		if (DateTime.Now.TimeOfDay.TotalSeconds < _XmlSet.Instance.activityConfig.restoreTimes[1].beginTime.TimeOfDay.TotalSeconds ||
		    DateTime.Now.TimeOfDay.TotalSeconds > _XmlSet.Instance.activityConfig.restoreTimes[1].endTime.TimeOfDay.TotalSeconds  ||
		    account.restoreNight == 1)
		   {
			btnNight.gameObject.SetActive(false);
		   }
		else
		   {
			btnNight.gameObject.SetActive(true);
		   }

		// Runs RefreshInfo again after one second, so the buttons appear and disappear as the
		// windows open and close.
		StartCoroutine(this.UpdateInfo());
	}

	private IEnumerator UpdateInfo()
	{
		yield return new WaitForSeconds(1.0f);
		RefreshInfo();
	}

	void OnClick()
	{
		SceneBase.instance.BackUI ();
	}

	void OnClick_Day()
	{
		// Repeats the window check on click, since time may have passed the window after the last
		// refresh.
		if (DateTime.Now.TimeOfDay.TotalSeconds >= _XmlSet.Instance.activityConfig.restoreTimes[0].beginTime.TimeOfDay.TotalSeconds &&
		   	DateTime.Now.TimeOfDay.TotalSeconds <= _XmlSet.Instance.activityConfig.restoreTimes[0].endTime.TimeOfDay.TotalSeconds )
		{
			if (account.restoreDay == 1)
			{
				UIMessage.instance.SendMes(UITextLib.Text("ui_JiGu_Finish"));
				return;
			}
			// Day and night send the same request, and no window is passed with it.
			account.RequestRestoreActoin();
		}
		else
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_JiGu_TimeError"));
		}
	}

	void OnClick_Night()
	{
		if (DateTime.Now.TimeOfDay.TotalSeconds >= _XmlSet.Instance.activityConfig.restoreTimes[1].beginTime.TimeOfDay.TotalSeconds &&
		   	DateTime.Now.TimeOfDay.TotalSeconds <= _XmlSet.Instance.activityConfig.restoreTimes[1].endTime.TimeOfDay.TotalSeconds )
		{
			if (account.restoreNight == 1)
			{
				UIMessage.instance.SendMes(UITextLib.Text("ui_JiGu_Finish"));
				return;
			}
			account.RequestRestoreActoin();
		}
		else
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_JiGu_TimeError"));
		}
	}

}
