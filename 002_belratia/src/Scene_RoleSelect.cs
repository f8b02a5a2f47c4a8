using System;
using System.Collections.Generic;
using UnityEngine;
using belratia.client;
using elnovik;
using elnovik.xml;

public class Scene_RoleSelect : SceneBase {
	
	public string heroID;
	public UIMessageWindow winRoleInfo;
	public AudioClip sfxStartGame;
	public GameObject objSceneResouce;
	private ClientAccount self;

	void Start () {
		self = AccountSet.Instance.self;
		StartScene ();
		
	}
	protected override System.Collections.IEnumerator InitScene (){
		// The background service flag stays on across the movie and one frame, then clears once
		// the scene resources are shown.
		Client.instance.backgroudService = true;
		Handheld.PlayFullScreenMovie ("opening.mp4",Color.black ,FullScreenMovieControlMode.Minimal);
		self.heroChangedEvent += OnAccountHeroChanged;
		yield return new WaitForEndOfFrame();
		objSceneResouce.SetActive (true);
		Client.instance.backgroudService = false;
	}

	void OnDisable ()
	{
		self.heroChangedEvent -= OnAccountHeroChanged;
	}

	void OnAccountHeroChanged(Account account, Hero hero, bool add)
	{
		// Only an added hero, as after heroSelect, moves on to the newbie state.
		if (!add)
			return;
		Client.instance.RequestChangeState (GameState.Type.school);
	}
	
	void OnClick_Start(GameObject sender)
	{
		SfxLibrary.instance.PlaySound(sfxStartGame);
		UIMessage.instance.ShowWaiting (true);
		// The sender's widgets are disabled so the start button cannot send heroSelect twice.
		UIMessage.SetUIWidgets (sender, false);
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[(byte)0] = heroID;
		Client.instance.SendRequest((byte)OperationCode.C2S.heroSelect, parameters);	
	}
	void Update(){
		ProcessInput();
	}
	private void ProcessInput(){
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// The back key here quits the game outright.
			Application.Quit(); return;
		}
	}

	void OnActivate(bool isActive)
	{
		if (isActive)
		{
			winRoleInfo.Open(true);
		}
	}
}
