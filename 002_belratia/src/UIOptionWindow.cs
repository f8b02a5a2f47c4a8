using UnityEngine;

public class UIOptionWindow : UIWindow 
{	
    public UIWindow winGcRoot;
    public UITweener twButton;
    private bool _opened;

    private void Start()
    {
        _opened = false;
    }

    public override void RefreshInfo()
    {
        // Re-applies the current state without toggling it.
        OpenList(_opened);
    }

    /// <summary>
    /// After OpenList(true) the child window is closed and _opened is true; after OpenList(false)
    /// it is open and _opened is false.
    /// </summary>
    private void OpenList(bool open)
    {
        if (open)
        {
            CloseChildWindow(winGcRoot);
            twButton.Play(false);
            _opened = true;
        }
        else
        {
            OpenChildWindow(winGcRoot);

            twButton.Play(true);
            _opened = false;
        }
    }

    private void OnClick()
    {
        OpenList(!_opened);
    }

    private void OnTurnoffShow(bool isActive)
    {
        // Stores the inverse of the checkbox state.
        UIBuildingStateWindow.option = !isActive;
    }

}
