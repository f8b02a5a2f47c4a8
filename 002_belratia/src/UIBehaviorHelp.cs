using belratia.client;
using elnovik;
using elnovik.excel;
using System;
using UnityEngine;
using Building = elnovik.Building;

public class UIBehaviorHelp : UIWindow
{
	public UILabel lbContent;

	public UIButton btGo;

	private string _param;

	private bool _goButton;

	private Scene_Main uiMain
	{
		get
		{
			return SceneBase.instance as Scene_Main;
		}
	}

	private ClientAccount _self
	{
		get
		{
			return AccountSet.Instance.self;
		}
		set
		{
		}
	}

	private void OnClick()
	{
		this.Close();
	}

	/// <summary>
	/// Help text key is "ui_Help_" plus param. This overload always hides the Go button.
	/// </summary>
	public void Show(string param)
	{
		this._param = param;
		this.lbContent.text = UITextLib.Text("ui_Help_" + this._param);
		this._goButton = false;
		this.Open();
	}

	public void Show(string param, bool goButton)
	{
		this._param = param;
		this.lbContent.text = UITextLib.Text("ui_Help_" + this._param);
		this._goButton = goButton;
		this.Open();
	}

	public override void RefreshInfo()
	{
		this.btGo.gameObject.SetActive(this._goButton);
	}

	/// <summary>
	/// When param matches a tutor key, a level below its level blocks the jump with a prompt.
	/// Otherwise the jump follows param, and unknown params just close the window.
	/// </summary>
	private void Goto()
	{
		string param = this._param;
		if (_ExcelSet.Instance.tutorKey.Items.ContainsKey(param) && this._self.level < _ExcelSet.Instance.tutorKey.Items[param].level)
		{
			UIMessage.instance.SendMes(string.Format(UITextLib.Text("ui_Prompt_NeedLv"), _ExcelSet.Instance.tutorKey.Items[param].level));
			this.Close();
			return;
		}
		if (this._param == "battle")
		{
			SceneBase.instance.BackUI();
			Client.instance.RequestChangeState(GameState.Type.mission);
		}
		else if (this._param == "randomwar")
		{
			Client.instance.RequestChangeState(GameState.Type.randomWar);
		}
		else if (this._param == "signin")
		{
			UIManager.instance.winGetReward.ShowActive(UIActiveteMain.ActiveType.SignIn);
		}
		else if (this._param == "soldier")
		{
			this.uiMain.BackUI();
			this.uiMain.LookAtBuiliding(Building.Type.CAMP);
		}
		else if (this._param == "harvest" || this._param == "speedup")
		{
			this.uiMain.BackUI();
		}
		else if (this._param == "levy" || this._param == "dayaffair")
		{
			this.uiMain.BackUI();
			this.uiMain.LookAtBuiliding(Building.Type.TEMPLE);
		}
		else if (this._param == "equip")
		{
			this.uiMain.BackUI();
			this.uiMain.LookAtBuiliding(Building.Type.WEAPON_STORAGE);
		}
		else if (this._param == "practice" || this._param == "summonhero")
		{
			this.uiMain.BackUI();
			this.uiMain.LookAtBuiliding(Building.Type.SUMMON_ACADEMY);
		}
		else if (this._param == "Item_QiXingDeng" || this._param == "Item_WuSeShi" || this._param == "Item_HunYuanZhu" || this._param == "Item_SanCaiFu" || this._param == "token" || this._param == "challenge" || this._param == "retryChallenge")
		{
			UIManager.instance.winStore.Open();
		}
		else if (this._param == "assist")
		{
			UIManager.instance.winFriend.Open();
		}
		else if (this._param == "endTutor")
		{
			this.uiMain.winBehavior.Open();
		}
		else if (this._param == "selectCamp")
		{
			UIManager.instance.winCamp.Open();
		}
		// Reached on every path except the level block, which closes the window itself.
		this.Close();
	}
}
