using UnityEngine;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using System.Linq;
using System;
using System.Collections.Generic;
using cslib;

/// <summary>
/// Shows the remaining time of the selected building. The player can finish it with deposit or
/// speed it up with one of three items.
/// </summary>
public class UISpeedUpWindow : UIWindow
{
	public UIButton btComplete;
	public UIButton btSpeedUpLv1;
	public UIButton btSpeedUpLv2;
	public UIButton btSpeedUpLv3;

	public UILabel labRmbCost;
	public UILabel labItemCostLv1;
	public UILabel labItemCostLv2;
	public UILabel labItemCostLv3;

	public UISlider timerSlider;
	public UILabel labTime;

	public UISprite icoItemLv1;
	public UISprite icoItemLv2;
	public UISprite icoItemLv3;

	private float curStateTime;
	private bool speeding;
	private int lv;

	private ClientAccount account { get { return BuildingControler.currentSelected.owner; } }

	public override void RefreshInfo ()
	{
		if (BuildingControler.currentSelected == null)
			return;

		// Cleared so the countdown follows the building's own stateTime again.
		speeding = false;

		curStateTime = BuildingControler.currentSelected.stateTime;

		timerSlider.sliderValue = CurPercent (curStateTime);
		labTime.text = DisplayCD (curStateTime);

		elnovik.Material m1 = account.GetMaterial (_XmlSet.Instance.manorParam.@global.speedupItemLv1);
		elnovik.Material m2 = account.GetMaterial (_XmlSet.Instance.manorParam.@global.speedupItemLv2);
		elnovik.Material m3 = account.GetMaterial (_XmlSet.Instance.manorParam.@global.speedupItemLv3);

		labItemCostLv1.text = m1.num.ToString ();
		labItemCostLv2.text = m2.num.ToString ();
		labItemCostLv3.text = m3.num.ToString ();

		icoItemLv1.spriteName = m1.template.icon;
		icoItemLv2.spriteName = m2.template.icon;
		icoItemLv3.spriteName = m3.template.icon;

		btSpeedUpLv1.isEnabled = (m1.num > 0);
		btSpeedUpLv2.isEnabled = (m2.num > 0);
		btSpeedUpLv3.isEnabled = (m3.num > 0);
	}

	protected override void UpdateInfo ()
	{
		// Nothing is updated once less than one second is left.
		if (BuildingControler.currentSelected == null || curStateTime < 1f)
			return;

		if (speeding) {
			// While an item speed-up runs, this window counts its own copy down by 1 per call
			// instead of reading the building. Under 2 left, it finishes and deselects.
			if ((curStateTime -= 1f) < 2f) {
				SpeedUpComplete();
				return;
			}
		} else {
			curStateTime = BuildingControler.currentSelected.stateTime;
		}

		labTime.text = DisplayCD (curStateTime);
		timerSlider.sliderValue = CurPercent (curStateTime);

		// The price uses the building's stateTime, not the local copy: a parameter of 0.01 and 250
		// seconds gives 2. The minimum is 1, so finishing is never free.
		int needDeposit = (int)(_XmlSet.Instance.summonHero.speedupDepositParam * BuildingControler.currentSelected.stateTime);
		needDeposit = System.Math.Max (1, needDeposit);
		if (needDeposit <= account.deposit) {
			labRmbCost.text = string.Format ("{0}/{1}", needDeposit, account.deposit);
		} else {
			// [ff0000] is an NGUI colour tag that turns the balance red when it is short.
			labRmbCost.text = string.Format ("{0}/[ff0000]{1}", needDeposit, account.deposit);
		}
		btComplete.isEnabled = (needDeposit <= account.deposit);
	}

	private string DisplayCD (float stateTime)
	{
		// 3725 seconds gives "1:2:5". The fields are not zero-padded.
		int hours = (int)stateTime / 3600;
		int minutes = (int)stateTime % 3600 / 60;
		int seconds = (int)stateTime % 3600 % 60;
		string time = hours.ToString () + ":" + minutes.ToString () + ":" + seconds.ToString ();
		return time;
	}

	private float CurPercent (float stateTime)
	{
		if (BuildingControler.currentSelected == null)
			return 0;

		// Gives 0 at maxStateTime and 1 when done. 30 of 120 seconds left gives 0.75.
		return 1 - stateTime / BuildingControler.currentSelected.maxStateTime;
	}

	private void Click_CompleteByRMB ()
	{
		Dictionary<byte,object> request = new Dictionary<byte, object> ();
		request [(byte)0] = BuildingControler.currentSelected.position;
		request [(byte)1] = (int)OperationCode.C2SBuilding.Speedup;
		// The item level is sent as 0 when paying with deposit.
		request [(byte)2] = (int)SpeedUpBy.staticVal;
		request [(byte)3] = 0;
		
		Client.instance.SendRequest ((byte)elnovik.OperationCode.C2S.building, request);
		SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxProgressEnd"));

		BuildingControler.currentSelected.controller.CancleSelected ();
	}

	private void Click_SpeedUpByItemLv1 ()
	{
		lv = 1;
		Click_SpeedUpbyItem ();
	}

	private void Click_SpeedUpByItemLv2 ()
	{
		lv = 2;
		Click_SpeedUpbyItem ();
	}

	private void Click_SpeedUpByItemLv3 ()
	{
		lv = 3;
		Click_SpeedUpbyItem ();
	}

	private void Click_SpeedUpbyItem ()
	{
		Dictionary<byte,object> request = new Dictionary<byte, object> ();
		request [(byte)0] = BuildingControler.currentSelected.position;
		request [(byte)1] = (int)OperationCode.C2SBuilding.Speedup;
		request [(byte)2] = (int)SpeedUpBy.item;
		request [(byte)3] = lv;

		Client.instance.SendRequest ((byte)elnovik.OperationCode.C2S.building, request);
		// Unlike the deposit path, the selection stays open and counts down locally until
		// SpeedUpComplete.
		speeding = true;
		SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxProgressWay"));
	}

	private void SpeedUpComplete ()
	{
		speeding = false;
		SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxProgressEnd"));
		BuildingControler.currentSelected.controller.CancleSelected ();
	}
}
