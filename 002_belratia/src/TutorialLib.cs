using System.Collections.Generic;
using belratia.client;
using elnovik.excel;
using elnovik.xml;

/// <summary>
/// Tutorial progress of the player's own account and the mission guide chats.
/// Each tutorial Type is kept on the account as the record "tutorial_&lt;type&gt;" (e.g.
/// "tutorial_fight"): its value is the current step, or Account.tutorialFinishValue once done.
/// </summary>
public class TutorialLib
{
	public enum Type
	{
		Main,
		Fight,
	}

	/// <summary>
	/// How a scene is asked to act on a tutorial step (SceneBase.DealTutorial).
	/// </summary>
	public enum DealType
	{
		EndChat,
		Instant,
		LoadUI,
		MissionGuide,
	}

	/// <summary>
	/// While true the tutorial holds control: the back key and the tap mask are ignored.
	/// </summary>
	public static bool forceCtrl = false;

	static readonly TutorialLib _instance = new TutorialLib();
	public static TutorialLib instance
	{
		get { return _instance; }
	}

	static string TutorialID(Type type)
	{
		return "tutorial_" + type.ToString().ToLower();
	}

	ClientAccount self
	{
		get { return AccountSet.Instance.self; }
	}

	/// <summary>
	/// The current step of the tutorial. A tutorial the account has no record of reads as finished.
	/// </summary>
	public int tutorKey(Type type)
	{
		return self.ReadTutorial(TutorialID(type));
	}

	/// <summary>
	/// Moves the tutorial to step key, locally and on the server.
	/// </summary>
	public void TutorialGo(Type type, int key)
	{
		self.WriteTutorial(TutorialID(type), key);
	}

	public void FinishTutorial(Type type)
	{
		if (tutorKey(type) != elnovik.Account.tutorialFinishValue)
			TutorialGo(type, elnovik.Account.tutorialFinishValue);
	}

	/// <summary>
	/// Starts the guide chat of the current mission for eventName, if it has one.
	/// </summary>
	public void StartMissionChat(string eventName)
	{
		ClientMission mission = MissionHelper.Instance.current;
		if (mission == null)
			return;
		StartMissionChat(mission.id, eventName);
	}

	/// <summary>
	/// The lines of a mission's chat are the tutorial config items whose id is
	/// "&lt;missionID&gt;_&lt;eventName&gt;" or starts with it and "_", in document order; each id
	/// is a text key. The mission's hero speaks them. Without such items nothing is shown.
	/// </summary>
	public void StartMissionChat(string missionID, string eventName)
	{
		if (_XmlSet.Instance == null || _XmlSet.Instance.tutorial == null)
			return;
		Mission record;
		if (!_ExcelSet.Instance.mission.Items.TryGetValue(missionID, out record))
			return;

		string key = missionID + "_" + eventName;
		List<string> chats = new List<string>();
		foreach (string id in _XmlSet.Instance.tutorial.items)
		{
			if (id == key || id.StartsWith(key + "_"))
				chats.Add(id);
		}
		if (chats.Count == 0)
			return;

		UIManager.instance.winMissionChat.StartChat(chats.ToArray(), record.hero, missionID, eventName);
	}
}
