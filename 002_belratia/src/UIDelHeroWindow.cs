using UnityEngine;

public class UIDelHeroWindow  : UIWindow
{
	public UIWindow winBase;
	public UIDelHeroList winDelHeroList;
	
	public override void RefreshInfo ()
	{
		CloseAllChildWindow();
		OpenChildWindow(winBase);
	}
	
	/// <summary>
	/// Each opener sets DelQuality before opening the list, which reads it for its effect, hero
	/// filter and reward.
	/// </summary>
	void OpenDelHeroList_White()//德0
	{
		winDelHeroList.DelQuality = 0;
		
		CloseAllChildWindow();
		OpenChildWindow(winDelHeroList);
	}
	
	void OpenDelHeroList_Green()//智1
	{
		winDelHeroList.DelQuality = 1;
		
		CloseAllChildWindow();
		OpenChildWindow(winDelHeroList);
	}
	
	void OpenDelHeroList_Blue()//仁2
	{
		winDelHeroList.DelQuality = 2;
		
		CloseAllChildWindow();
		OpenChildWindow(winDelHeroList);
	}
	
	void OpenDelHeroList_Org()//勇3
	{
		winDelHeroList.DelQuality = 3;
		
		CloseAllChildWindow();
		OpenChildWindow(winDelHeroList);
	}
}
