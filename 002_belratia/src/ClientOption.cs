using UnityEngine;
using elnovik;

public class ClientOption :MonoBehaviour
{
	public enum OptionName
	{
		CurLevelID =0,		
		Mute =1,			
	}

	//-1表示获取不到
	public static int GetOptinValue (OptionName option)
	{
		switch (option) {
		case OptionName.CurLevelID:
			// Stored per nickname. PlayerPrefs returns 0 for a missing key, so -1 only comes back
			// for an unknown option.
			return PlayerPrefs.GetInt(AccountSet.Instance.self.nickname + "LevelID");						
		case OptionName.Mute:
			// Mute is stored under one key shared by every account on the device.
			return PlayerPrefs.GetInt ("mute");
		default:
			break;
		}
		return -1;
	}

	public static void SetOptinValue (OptionName option,int opValue)
	{
		switch (option) {
		case OptionName.CurLevelID:
			PlayerPrefs.SetInt(AccountSet.Instance.self.nickname + "LevelID",opValue);
			break;			
		case OptionName.Mute:
			PlayerPrefs.SetInt ("mute",opValue);
			break;
		default:
			break;
		}
	}


	public static float GetLevelPanelDestance (string LevelGroupId)
	{
		// The key joins nickname, group id and "_panel". A missing key gives 0.
		return PlayerPrefs.GetFloat (AccountSet.Instance.self.nickname + LevelGroupId + "_panel");
	}

	public static void SetLevelPanelDestance (string LevelGroupId, float distance)
	{
		PlayerPrefs.SetFloat (AccountSet.Instance.self.nickname + LevelGroupId + "_panel", distance);
	}

	public static bool notice = false;

	void Start()
	{
		// Static, so it stays true for the rest of the session once any instance starts.
		notice = true;
	}

}
