using System;
using System.Collections.Generic;
using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;
using elnovik.xml;

namespace belratia.client
{
	/// <summary>
	/// Battle game state. It creates a ClientBattle on queue, routes server battle messages, and
	/// looks up scene objects once the stage scene loads.
	/// </summary>
	public class GsBattle : ClientGameState
	{
		private ClientAccount accountA;
		private ClientAccount accountB;
		public bool isSelfWin = false;
		public int fightPoint = 0;

		//--------------------------------------------------
		// 战斗构建物
		//--------------------------------------------------
		public GameObject bc_meleeFrame = null;
		public Camera bc_camChallenge = null;
		public Camera bc_camMeleeA = null;
		public Camera bc_camMeleeB = null;
		public List<Camera> bc_cameras = null;

		/// <summary>
		/// Six slots per side, filled by name (index 0 to 5) in OnSceneReady. Slots whose objects
		/// are not found stay null.
		/// </summary>
		public GameObject[] bc_groupA = new GameObject[6];
		public GameObject[] bc_groupB = new GameObject[6];

		public GameObject[] bc_rushA = new GameObject[6];
		public GameObject[] bc_rushB = new GameObject[6];

		public int boutIndex = -1;

		public StageChatHandler stageChatHandler;

		public GsBattle ()
		{
			this.stageChatHandler = new StageChatHandler ();
		}

		public ClientBattle battle { get; private set; }
		public string stageID { get; private set; }
		public BattleUI battleUI { get; private set; }
		public GestureExecutor gestureExecutor{ get; private set; }
		public QteExecutor qteExecutor{ get; private set; }

		public GameObject bc_wobble { get; private set; }
		public ClientAccount account { get { return AccountSet.Instance.current; } }
		public Stage stageInfo { get; private set; }

		/// <summary>
		/// A new ClientBattle is made each time, so no battle state carries over.
		/// </summary>
		protected override void OnQueue ()
		{
			base.OnQueue ();

			this.isSelfWin = false;
			this.fightPoint = 0;

			battle = new ClientBattle (this);
		}

		protected override void OnLeave (State next)
		{
			// Releases the accounts referenced in the Situation message.
			AccountSet.Instance.Release (accountA);
			AccountSet.Instance.Release (accountB);

			// Forces Busy and runs one zero-time update so the state change takes effect before
			// End and Dispose.
			battle.ChangeState (Battle.State.Type.Busy);
			battle.Update (0);
			battle.End ();
			battle.Dispose ();
		}

		protected override void OnUpdate (float deltaTime)
		{
			battle.Update (deltaTime);
		}

		public void Response_Battle (Dictionary<byte,object> parameters)
		{
			// Key 0 holds the S2CBattle sub-code. Codes not
			// listed go to the battle's final state.
			switch ((int)parameters [(byte)BattleRequestCode.Code]) {
							case (byte)OperationCode.S2CBattle.Stage:
									stageID = (string)parameters [(byte)BattleRequestCode.StageID];
									// An unknown stage id is ignored and no scene load starts.
									if (_ExcelSet.Instance.stage.Items.ContainsKey (stageID)) {
											this.stageInfo = _ExcelSet.Instance.stage.Items[stageID];

											stageChatHandler.Reset(this.stageID);

											// The UI scene loads first. Its callback OnUIReady
											// then adds the stage scene, whose callback is
											// OnSceneReady.
											ScenesManager.instance.ChangeSceneTo("BattleUI", () => { OnUIReady(); });
									}
									break;
							case (byte)OperationCode.S2CBattle.Fighter:
									// Garrisons are taken from garrisonsClone by the indices the
									// server sends.
									accountA = AccountSet.Instance.Refrence ((uint)parameters [(byte)BattleRequestCode.AId]);
									ClientGarrison garrisonA = accountA.garrisonsClone [(int)parameters [(byte)BattleRequestCode.AGarrisonIndex]] as ClientGarrison;

									accountB = AccountSet.Instance.Refrence ((uint)parameters [(byte)BattleRequestCode.BId]);
									ClientGarrison garrisonB = accountB.garrisonsClone [(int)parameters [(byte)BattleRequestCode.BGarrisonIndex]] as ClientGarrison;

									battle.Setup (garrisonA, garrisonB);
									battle.Start ();
									break;
							case (byte)OperationCode.S2CBattle.Ready:
									bool aTroop = (bool)parameters [(byte)BattleRequestCode.ATroop];
									ClientTroop troop = aTroop ? battle.troopA : battle.troopB;
									troop.ready = true;
									// When our own troop is ready, both leaders play "win" and
									// then run.
									if (troop.account == account) {
											this.battleUI.SetSelfReady (true);
											this.battle.selfTroop.leaderGroup.PlayAni ("win");
											this.battle.selfTroop.leaderGroup.PlayAniQueued ("run");
											this.battle.enemyTroop.leaderGroup.PlayAni ("win");
											this.battle.enemyTroop.leaderGroup.PlayAniQueued ("run");
									}else {
											this.battleUI.SetArmyReady (true);
									}
									break;
							case (byte)OperationCode.S2CBattle.State:
									battle.ChangeState ((Battle.State.Type)(int)parameters [(byte)BattleRequestCode.BattleMode]);
									break;
							case (byte)OperationCode.S2CBattle.Result:
									this.isSelfWin = (bool)parameters [(byte)BattleRequestCode.SelfWin];
									string storyID = null;
									List<float> backPointList = null;
									if (parameters.ContainsKey ((byte)BattleRequestCode.FightPoint)) {
											this.fightPoint = (int)parameters [(byte)BattleRequestCode.FightPoint];
									}
									if (parameters.ContainsKey ((byte)BattleRequestCode.StoryId)) {
											storyID = (string)parameters [(byte)BattleRequestCode.StoryId];
											backPointList = new List<float> ();
											// Back points are read from byte keys 4 up to the
											// parameter count minus one, so those keys must be
											// consecutive. With 7 parameters, keys 4, 5 and 6 are
											// read.
											for (int index = 4; index < parameters.Count; index++) {
													backPointList.Add ((float)parameters [(byte)index]);
											}
									}
									this.battleUI.OnBattleEnd (this.isSelfWin, storyID, this.fightPoint, backPointList);
									break;
							case (byte)OperationCode.S2CBattle.Manual:
									bool state = (bool)parameters [(byte)BattleRequestCode.SyncManualOperate];
									this.battle.selfTroop.manualOperate = state;
									break;
							default:
									if( battle == null || battle.finalState == null )
									{
											UnityEngine.Debug.Log( "fuck" );
									}
									else
									{
											battle.finalState.OnBattleMessage( parameters );
									}
									break;
							}
	}

		public override void OnJoinServer (bool login)
		{
			base.OnJoinServer (login);
			// After a rejoin without login, ready is sent again.
			if (!login) NotifyReady ();
		}

		public void OnUIReady ()
		{
			ScenesManager.instance.AddScene (this.stageInfo.unityScene, () => { OnSceneReady (); });

			// battleUI and the gesture and QTE executors come from the UI scene here. The Ready
			// and Result handlers use battleUI.
			Scene_Battle sceneUI = (Scene_Battle)SceneBase.instance;
			this.battleUI = sceneUI.btUI;
			this.battleUI.SetSelfReady (false);
			this.battleUI.SetArmyReady (false);
			this.gestureExecutor = battleUI.gameObject.GetComponent<GestureExecutor>();
			this.qteExecutor = battleUI.gameObject.GetComponent<QteExecutor>();
		}

		/// <summary>
		/// Each camera object must exist, or .camera throws. bc_cameras is ordered challenge, melee
		/// A, melee B.
		/// </summary>
		public void OnSceneReady ()
		{
			bc_wobble = GameObject.Find ("bc_wobble");
			bc_meleeFrame = GameObject.Find ("bc_meleeFrame");
			this.bc_cameras = new List<Camera> ();
			bc_camChallenge = GameObject.Find ("bc_camChallenge").camera;
			this.bc_cameras.Add (bc_camChallenge);
			bc_camMeleeA = GameObject.Find ("bc_camMeleeA").camera;
			this.bc_cameras.Add (bc_camMeleeA);
			bc_camMeleeB = GameObject.Find ("bc_camMeleeB").camera;
			this.bc_cameras.Add (bc_camMeleeB);

			for (int i = 0; i < 6; i++) {
				bc_groupA [i] = GameObject.Find ("bc_groupA" + i);
				bc_groupB [i] = GameObject.Find ("bc_groupB" + i);
				bc_rushA [i] = GameObject.Find ("bc_rushA" + i);
				bc_rushB [i] = GameObject.Find ("bc_rushB" + i);
			}
		}

		public void Escape ()
		{
			Dictionary<byte,object> parameters=new Dictionary<byte, object>(); 
			parameters[(byte)BattleRequestCode.Code]=(int)OperationCode.C2SBattle.Escape;
			Client.instance.SendRequest((byte)OperationCode.C2S.battle,parameters);
		}

		public ClientTroop GetTroop (uint accountID)
		{
			// Any id other than troop A's account maps to troop B.
			return accountID == ((cslib.Account)battle.troopA.account).id ? battle.troopA : battle.troopB;
		}

		public void NotifyReady ()
		{
			Dictionary<byte,object>parameters =new Dictionary<byte, object>();
			parameters[(byte)BattleRequestCode.Code]=(int)OperationCode.C2SBattle.Ready;
			Client.instance.SendRequest((byte)OperationCode.C2S.battle,parameters);
		}

		public void RequestManual( bool value )
		{
			Dictionary<byte,object> parameters=new Dictionary<byte, object>();
			parameters[(byte)BattleRequestCode.Code]=(int)OperationCode.C2SBattle.Manual;
			parameters[(byte)BattleRequestCode.ManualOperate]=value;
			Client.instance.SendRequest((byte)OperationCode.C2S.battle,parameters);
		}

		/// <summary>
		/// Activates only the given camera. bc_cameras is null until OnSceneReady has run.
		/// </summary>
		public void ChangeCamera( Camera _camera )
		{
			foreach( Camera camera in bc_cameras )
			{
				if( camera == _camera ) {
					camera.gameObject.SetActive (true);
					Camera.SetupCurrent (camera);
				}
				else
					camera.gameObject.SetActive (false);
			}
		}

		public void Reset () { this.isSelfWin = false; }
	}
}
