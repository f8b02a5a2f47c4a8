using UnityEngine;

public class UIScenarioWindow : UIWindow
{
	public UIScenarioWindow winNext;

    void OnClick()
    {
        Close();
    }

    /// <summary>
    /// Chains scenario pages: closing one opens winNext if it is set.
    /// </summary>
    protected override void OnClose()
    {
        if (winNext)
            winNext.Open();
    }
}
