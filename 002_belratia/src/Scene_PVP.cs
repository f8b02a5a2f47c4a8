using elnovik;
using UnityEngine;
using System.Collections.Generic;
using System;
using belratia.client;

public class Scene_PVP : SceneBase {
	ClientAccount self = AccountSet.Instance.self;
	public int ShowMainOrList=1;
	// Use this for initialization
	void Start()
	{
		StartScene();

		var win = UIManager.instance.winPVP;
		// Only these two previous states change the page. Any other state keeps the field's value.
		if ((Client.instance.currentState as GsPVP).prevStateKey == 5) {
			ShowMainOrList =2;
		}
		if ((Client.instance.currentState as GsPVP).prevStateKey == 3) {
			ShowMainOrList =1;
		}
		win.OpenMainOrList (ShowMainOrList);	
	}
	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) {
			BackUI ();
		}
	}

	public override void BackUI() {
		var win = UIManager.instance.winPVP;
		win.Close ();
		Client.instance.RequestChangeState(GameState.Type.manor);
	}
	void OnEnable ()
	{
		// Subscribed only while enabled and removed in OnDisable, so no handler outlives the
		// scene.
		Client.instance.response [OperationCode.S2C.pvpBattleEnd].Event += PVPBattleEnd;
	}

	void OnDisable ()
	{
		Client.instance.response [OperationCode.S2C.pvpBattleEnd].Event -= PVPBattleEnd;
	}
	
	void PVPBattleEnd (Dictionary<byte, object> parameters)
	{
		int  key  = Convert.ToInt32 (parameters [(byte)0]);
		string heroKey = parameters [(byte)1].ToString ();
		
		var win = UIManager.instance.winPVP;
		// Parameter 1 becomes the selected hero, and the list reloads from page 0.
		win.curHero = heroKey;
		win.pvpListWindow.ShowPageList(0);


	}

}
