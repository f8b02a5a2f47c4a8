using UnityEngine;
using System.Collections;
using elnovik;
using elnovik.xml;
using belratia.client;
using System.Collections.Generic;

/// <summary>
/// Newcomer scene. The fight tutorial key picks the guide chat and whether the first battle or the
/// sign-in window comes next.
/// </summary>
public class Scene_Newbie : SceneBase {
	const float chatIntervalTime = 3.0f;
	const float chatStepTime = 4.0f;
	
	public class Lesson {
		public class Chat {
			public string text;
			public Chat(string _text) {
				this.text = _text;
			}
		}
		
		public bool isOver = false;
		public Queue<Chat> chats = new Queue<Chat>();
	}
	
	public UISignInWindow winSignIn;
	public UIHelpBattle winHelpBattle;
	public ClientHero masterHero;
	public ClientHero studentHero;
	public Transform masterPos;
	
	private ClientAccount self = AccountSet.Instance.self;
	
	
	#region Scene
	
	// Use this for initialization
	void Start () {
		StartScene ();
		
	}
	
	protected override IEnumerator InitScene()
	{
		UpdateTutorial ();
		
		yield return new WaitForEndOfFrame ();
		StartGuide();
		
	}
	void UpdateTutorial(){
		// If the "tutorFight" table level is 0, the fight tutorial always advances to 1. Otherwise
		// it advances only after a battle win while the key is still 0.
		if (elnovik.excel._ExcelSet.Instance.tutorKey.Items ["tutorFight"].level == 0) {
			TutorialLib.instance.TutorialGo(TutorialLib.Type.Fight,1);
			return;
		}
		if (Client.instance.gsBattle.isSelfWin && TutorialLib.instance.tutorKey(TutorialLib.Type.Fight) == 0) {
			TutorialLib.instance.TutorialGo(TutorialLib.Type.Fight,1);
		}
		
	}
	void StartGuide()
	{ 
		int tutorKey = TutorialLib.instance.tutorKey(TutorialLib.Type.Fight);
		string[] keys = null;
		if (tutorKey == 0) {
			keys = new string[] { "tutorial_1_0", "tutorial_1_2" };
		} else if (tutorKey == 1) {
			keys = new string[] { "tutorial_4_0", "tutorial_4_1" };
		}
		UIManager.instance.winMissionChat.StartChat(keys, "Hero_ZuoCi");
	}
	#endregion
	
	public override void DealTutorial(string missionID, TutorialLib.DealType dealType)
	{
		// Only Instant requests act here.
		if (dealType != TutorialLib.DealType.Instant)
			return;
		int tutorKey = TutorialLib.instance.tutorKey(TutorialLib.Type.Fight);
		if (tutorKey == 0) {
			StartBattle(_XmlSet.Instance.battleParam.stage.newbie01);
			return;
		}
		if (tutorKey == 1) {
			winSignIn.Open();
			return;
		}
	}
	public override void BackUI(){
		// The back key never closes the sign-in window.
		if (currentFocus != null && currentFocus != winSignIn) {
			currentFocus.Close ();
		}
	}

	void StartBattle(string stageName)
	{
		Client.instance.gsSchool.RequestBattle(stageName);
	}
}
