using UnityEngine;

public class UIHelpWindow : UIWindow
{
	public UIWindow winHeroInfo;

	public enum HelpType
	{
		Hero,
		NUll,
	}

	/// <summary>
	/// Only Hero opens anything; NUll leaves the window closed.
	/// </summary>
	public void ShowHelp(HelpType type)
	{
		switch(type)
		{
		case HelpType.Hero:
			Open();
			OpenChildWindow(winHeroInfo);
			break;
		}
	}
}
