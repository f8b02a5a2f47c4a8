using UnityEngine;
using System.Collections.Generic;
using elnovik;
using elnovik.excel;
using cslib;

public class UISellWindow:UIWindow
{
	public UILabel labBdName;
	public UISprite icoBd;
	public UILabel labBdLv;
	public UILabel labGetMoney;
	public UILabel labGetWood;

	/// <summary>
	/// Both properties read the selected building on every access. account fails when nothing is
	/// selected, so thisBd is checked first.
	/// </summary>
	private ClientBuilding thisBd{
		get{
			return BuildingControler.currentSelected;
		}
	}

	private ClientAccount account{
		get{
			return BuildingControler.currentSelected.owner;
		}
	}

	public override void RefreshInfo ()
	{
		if(thisBd==null) {
			Close();
			return;
		}

		labBdName.text=UITextLib.Text(thisBd.template.name);

		icoBd.spriteName=thisBd.template.unityPrefab;
		icoBd.MakePixelPerfect();

		labBdLv.text="Lv."+thisBd.template.level;

		// The refund is the build cost scaled by depreciation and truncated: 1000 money at 0.6
		// shows 600.
		labGetMoney.text=((int)(thisBd.template.buildMoney*account.depreciation)).ToString();
		labGetWood.text=((int)(thisBd.template.buildWood*account.depreciation)).ToString();

	}

	void OnClick ()
	{
		if (thisBd == null) {
			Close ();
			return;
		}

		// Selling costs deposit. No request is sent when the owner has less than SellNeedDeposit.
		if (thisBd.owner.deposit < thisBd.SellNeedDeposit) {
			UIMessage.instance.SendMes (UITextLib.Text ("ui_Prompt_NoRMB"));
			return;
		}

		Dictionary<byte,object> request = new Dictionary<byte, object> ();
		request [(byte)0] = thisBd.position;
		request [(byte)1] = OperationCode.C2SBuilding.Sell;

		Client.instance.SendRequest ((byte)elnovik.OperationCode.C2S.building, request);
		SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxBuildDestroy"));

		thisBd.controller.CancleSelected ();
		
	}
}
