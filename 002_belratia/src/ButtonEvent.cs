using cslib;
using belratia.client;
using UnityEngine;
using elnovik;

public class ButtonEvent : MonoBehaviour
{
    /// <summary>
    /// Unity stores enum fields as integers, so inserting a value anywhere but the end changes what
    /// existing buttons do.
    /// </summary>
    public enum EventOnClick
    {
        focusWindow,
        harvest,
        backUI,
        openWindow,
        closeWindow,
        switchWindow,
        openStoreWindow,
        openStoregaWindow,
        openVipWindow,
        backToMain,
        GoToLevel,
        GoToRandomWar,
        GoToDomain,
    }
    public EventOnClick eventName;
    public UIWindow targetWindow;

    UIButton _bt;
    /// <summary>
    /// Set once when the component is created. A later replacement of AccountSet.Instance.self is
    /// not seen here.
    /// </summary>
    ClientAccount self = AccountSet.Instance.self;

    /// <summary>
    /// Re-enables the control each time the object is enabled, undoing the disable done by backUI.
    /// </summary>
    void OnEnable()
    {
        _bt = GetComponent<UIButton>();
        if (_bt != null)
        {
            _bt.isEnabled = true;
        }
        else if (collider != null)
        {
            collider.enabled = true;
        }
    }

    void OnClick()
    {
        UIMessage.SelectedShow(gameObject);
        int needLevel = 1;
        switch (eventName)
        {
            case EventOnClick.focusWindow:
                // Opens only windows flagged focusWindow and only while they are Closed, so
                // repeated clicks do not reopen an open window.
                if (targetWindow != null && targetWindow.focusWindow && targetWindow.state == UIWindow.State.Closed)
                {
                    targetWindow.Open();
                }
                break;

            case EventOnClick.openWindow:
                // The window opens as a child of whichever scene currently has focus.
                SceneBase.currentFocus.OpenChildWindow(targetWindow);
                break;

            case EventOnClick.closeWindow:
                targetWindow.Close();
                break;

            case EventOnClick.switchWindow:
                // Toggles the window: a closed window is opened and any other state closes it.
                if (targetWindow.state == UIWindow.State.Closed)
                {
                    SceneBase.currentFocus.OpenChildWindow(targetWindow);
                }
                else
                {
                    SceneBase.currentFocus.CloseChildWindow(targetWindow);
                }
                break;

            case EventOnClick.harvest:
                if (BuildingControler.currentSelected != null)
                {
                    BuildingControler.currentSelected.RequestHarvest();
                }
                break;

            case EventOnClick.backUI:
                if (SceneBase.instance != null)
                {
                    SceneBase.instance.BackUI();
                    // The control is disabled after going back so further clicks are ignored until
                    // the object is enabled again.
                    if (_bt != null)
                    {
                        _bt.isEnabled = false;
                    }
                    else if (collider != null)
                    {
                        collider.enabled = false;
                    }
                }
                break;

            case EventOnClick.openStoreWindow:
                UIManager.instance.winStore.Open();
                break;

            case EventOnClick.openStoregaWindow:
                UIManager.instance.winStoreage.Open();
                break;

            case EventOnClick.openVipWindow:
                UIManager.instance.winVip.Open();
                break;

            case EventOnClick.backToMain:
                Client.instance.RequestChangeState(GameState.Type.manor);
                break;

            case EventOnClick.GoToLevel:
                // The minimum level comes from the tutorKey table, and the "battle" key must
                // exist. Below that level only a message naming the needed level is shown.
                needLevel = elnovik.excel._ExcelSet.Instance.tutorKey.Items["battle"].level;
                if(self.level >= needLevel)
				{
					Client.instance.RequestChangeState(GameState.Type.mission);
				}
                else
                {
                    UIMessage.instance.SendMes("battle need level:" + needLevel);
                }
                break;
			case EventOnClick.GoToRandomWar:
                // The same gate applies here with the "randomwar" key.
                needLevel = elnovik.excel._ExcelSet.Instance.tutorKey.Items["randomwar"].level;
                if (self.level >= needLevel)
				{
					Client.instance.RequestChangeState(GameState.Type.randomWar);
				}
                else
                {
                    UIMessage.instance.SendMes("randomwar need level:" + needLevel);
                }
				break;
			case EventOnClick.GoToDomain:
				// Unlike the two cases above, the domain has no level check.
				Client.instance.RequestChangeState(GameState.Type.domain);
				break;
            default:
                break;
        }

    }
}
