using System;
using belratia.client;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using elnovik;
using elnovik.xml;
using elnovik.excel;

/// <summary>
/// Random war matchmaking. It shows the player's garrison, checks costs, and asks the server for
/// opponents.
/// </summary>
public class Scene_WarSelect : SceneBase {
	
	public UITweener twCam;
	public RandomWarMode mode = RandomWarMode.select; 
	public UIRandomWarInfo winRandomWar;
	public UIRandomWarResult winRandomWarResult;
	public GameObject[] heroPos_Opponent;
	public GameObject[] heroPos_Self;
	
	private ClientAccount self;
	/// <summary>
	/// Slot i sits under heroPos_Self[i]. Empty slots stay null.
	/// </summary>
	public ClientHero[] heroes_self = new ClientHero[6];
	private GsRandomWar gsRandomWar{get{return Client.instance.gsRandomWar;}}

	void Start () {
		self = AccountSet.Instance.self;
		gsRandomWar.Scene = this;
		StartScene ();
		StartCoroutine (CreateHeroes ());
		
	}
	void PlayAnimation(){
		foreach (ClientHero h in heroes_self) {
			if(h!=null){
			h.gameObject.animation.Play("win");
			h.gameObject.animation.PlayQueued("idle");
			}
		}
		winRandomWar.Close ();
		twCam.Play (false);
	}
	public void SeekWar(){
		int food = self.food;
		int at = self.againstToken;
		CalcParam calc = _ExcelSet.Instance.calcParam.Items["LimitFoodCalc"];
		// Food cost is level × calc[0] + calc[1], truncated. For example, level 10 with 5 and 20
		// costs 70. At least one against token is also required.
		int foodCost = (int) (self.level* calc[0] + calc[1]);
		if (food < foodCost){
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoFood"));
			return;
		}
		if (at < 1){
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoToken"));
			UIManager.instance.winAgainstTokenInfo.Open();
			return;
		}
		PlayAnimation ();
		StartCoroutine (StartFind (true));
	}
	public void SeekNext(){
		// Unlike SeekWar, this skips the food and token checks and sends false.
		PlayAnimation ();
		StartCoroutine (StartFind (false));
	}
	IEnumerator StartFind(bool bfirst=false){
		// The two-second wait lets the win animation and camera tween play before the request is
		// sent.
		yield return new WaitForSeconds (2);
		UIMessage.instance.ShowWaiting (true);
		Dictionary<byte, object> opParameters = new Dictionary<byte, object>();
		opParameters[(byte)0] = OperationCode.C2SRandomWar.Seek;
		opParameters[(byte)1] = bfirst;
		Client.instance.SendRequest((byte)OperationCode.C2S.randomWar, opParameters);
	}
	public void FinishFind(){
		// The window opens one second after the camera tween starts, filled with the server-chosen
		// opponent.
		twCam.Play (true);
		UIMessage.instance.StartDelayCall (1, OpenWindow);
	}
	public void ChangeMode(RandomWarMode _mode){
		mode = _mode;
		switch (mode) {
		case RandomWarMode.select:
			winRandomWarResult.Close ();
			winRandomWar.Open ();			
			break;
		case RandomWarMode.result:
			winRandomWar.Close ();
			winRandomWarResult.Open ();			
			break;
		}
	}
	void OpenWindow(){
		winRandomWar.account = gsRandomWar.Opponent;
		winRandomWar.Open ();
		UIMessage.instance.ShowWaiting (false);
	}
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) {
			BackUI ();
		}
	}
	public override void BackUI(){
		// Back from the war window leaves to the main state. From any other window it returns to
		// the war window.
		if (currentFocus == winRandomWar) {
			Client.instance.RequestChangeState (GameState.Type.manor);
			return;
		}
		winRandomWar.Open ();
	}
	IEnumerator CreateHeroes ()
	{
		for (int i = 0; i < 6; i++) {
			// One hero is created per frame.
			yield return new WaitForEndOfFrame ();
			ClientHero hero = null;
			int masterPos = self.encounterGarrison.masterPos;
			// Slot 0 is the leader, and slot masterPos shows groups[0]. If masterPos is 0,
			// groups[0] is never shown.
			if (i == 0) {
				hero = self.encounterGarrison.leaderGroup.hero as ClientHero;
			} else if (i == masterPos) {
			hero = self.encounterGarrison.groups [0].hero as ClientHero;
			} else {
				 hero = self.encounterGarrison.groups [i].hero as ClientHero;
			}
			if (hero == null) continue;
			heroes_self [i] = hero;
			heroes_self [i].CreateInstance (Vector3.zero);
			// The hero is parented to its anchor and the local transform is reset, so it sits
			// exactly on the anchor.
			heroes_self [i].gameObject.transform.parent = heroPos_Self [i].transform;
			heroes_self [i].gameObject.transform.localRotation = Quaternion.identity;
			heroes_self [i].gameObject.transform.localPosition = Vector3.zero;
			heroes_self [i].gameObject.transform.localScale = Vector3.one;
		}
	}
}
