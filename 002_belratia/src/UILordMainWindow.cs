using UnityEngine;

/// <summary>
/// Tab window: each checkbox opens its child window when checked and closes it when unchecked.
/// </summary>
public class UILordMainWindow : UIWindow
{
    public UILordInfo winLordInfo;
    public UIWindow winLordSkill;
    public UIWindow winLordReserch;

    public UICheckbox uiChkInfo;
    public UICheckbox uiChkSkill;
    public UICheckbox uiChkReserch;


    /// <summary>
    /// Added in OnOpen and removed in OnClosed, so handlers are not added twice when the window
    /// reopens.
    /// </summary>
    protected override void OnOpen()
    {
        uiChkInfo.onStateChange += OnCheckInfo;
        uiChkSkill.onStateChange += OnCheckSkill;
        uiChkReserch.onStateChange += OnCheckReserch;
        
    }

    protected override void OnClosed()
    {
        uiChkInfo.onStateChange -= OnCheckInfo;
        uiChkSkill.onStateChange -= OnCheckSkill;
        uiChkReserch.onStateChange -= OnCheckReserch;
    }

    public override void RefreshInfo()
    {
        // If the info tab is already checked, setting it again would not change its state, so it
        // is opened directly. Otherwise checking it relies on OnCheckInfo to open it.
        if (uiChkInfo.isChecked)
        {
            OpenChildWindow(winLordInfo);
        }
        else
        {
            uiChkInfo.isChecked = true ;
        }
    }

    void OnCheckInfo(bool isChecked)
    {
        if (isChecked)
        {
            OpenChildWindow(winLordInfo);
        }
        else 
        {
            CloseChildWindow(winLordInfo);
        }
    }

    void OnCheckSkill(bool isChecked)
    {
        if (isChecked)
        {
            OpenChildWindow(winLordSkill);
        }
        else
        {
            CloseChildWindow(winLordSkill);
        }
    }

    void OnCheckReserch(bool isChecked)
    {
        if (isChecked)
        {
            OpenChildWindow(winLordReserch);
        }
        else
        {
            CloseChildWindow(winLordReserch);
        }
    }

}
