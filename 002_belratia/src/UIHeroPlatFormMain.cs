using UnityEngine;

public class UIHeroPlatFormMain : UIWindow
{
	public UIWindow winBase;
	public UISummonHero winSumonHero;
	public UIDelHeroWindow winDelHero;

	public override void RefreshInfo ()
	{
		CloseAllChildWindow ();
		OpenChildWindow (winBase);
	}

	void OpenWindow_SummonHero ()
	{
		CloseAllChildWindow ();
		OpenChildWindow (winSumonHero);
	}

	void OpenWindow_DelHero ()
	{
		// Dismissing heroes needs account level 10. The same 10 is filled into the prompt.
		if (AccountSet.Instance.self.level < 10) {
			UIMessage.instance.SendMes (string.Format (UITextLib.Text ("ui_Prompt_LevelLimit"), 10));
			return;
		}
		CloseAllChildWindow ();
		OpenChildWindow (winDelHero);
	}
}
