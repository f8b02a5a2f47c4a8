using System.Collections.Generic;
using UnityEngine;
using elnovik;
using belratia.client;

/// <summary>
/// Main-screen entry for one mission: shows its name and a normal or finish-ready icon, and opens
/// the mission window on click.
/// </summary>
public class UIMIssionMonitor : MonoBehaviour
{
    public UILabel labMissionName;

    public UISprite icoNormal;

    public UISprite icoFinishReady;

    ClientMission mission = null;

    UIMissionWindow winMission
    {
        get { return UIManager.instance.winMission; }
    }

    ClientAccount account
    {
        get {return AccountSet.Instance.current; }
    }

    /// <summary>
    /// Passing null here removes the event handlers, so a disabled monitor stops listening to its
    /// mission.
    /// </summary>
    void OnDisable()
    {
        ResetMission(null);
    }

    public void RefreshInfo()
    {
        if (mission != null )
        {
            ShowMission();
        }
        else 
        {
            HideMission();
        }
    }


    /// <summary>
    /// Removes the handlers from the old mission before adding them to the new one. Without this,
    /// reusing the element would leave the old mission's events still driving it.
    /// </summary>
    public void ResetMission(ClientMission _mission)
    {
        if (mission != null)
        {
            mission.finishReadyEvent -= OnFinishReadyEvent;
            mission.factorChangedEvent -= OnFactorChangedEvent;            
        }
        mission = _mission;
        if(mission != null)
        {
            mission.finishReadyEvent += OnFinishReadyEvent;
            mission.factorChangedEvent += OnFactorChangedEvent;
        }

        RefreshInfo();
    }

    private void OnFactorChangedEvent(ClientMission mission, System.Collections.Generic.List<belratia.client.ResFactorItem> factorItems)
    {
        RefreshInfo();
    }

    void OnFinishReadyEvent(ClientMission mission)
    {
        // The redraw is skipped while inactive, but the finish-ready message is always sent.
        if (gameObject != null && gameObject.activeInHierarchy)
            RefreshInfo();

        UIManager.instance.winMessageBox.SendMes_MissionFinishReady(mission);
    }

    void ShowMission()
    {
        labMissionName.text = UITextLib.Text(mission.record.name);
        icoFinishReady.gameObject.SetActive(mission.finishReady);
        icoNormal.gameObject.SetActive(!mission.finishReady);

        // Missions with an index above 1000 use a different sprite set.
        icoFinishReady.spriteName = mission.record.index > 1000 ? "IcoTaskShiFinish" : "IcoTaskFin01";
        icoNormal.spriteName = mission.record.index > 1000 ? "IcoTaskShi" : "IcoTaskShow01";
    }

    void HideMission()
    {
        labMissionName.text = string.Empty;
    }


    void OnClick()
    {
        Debug.Log("curMainMission =" + mission);
		UIMessage.SelectedShow(gameObject);
        winMission.Show(mission);
        // Clicking a mission also closes the new-system window if it is open.
        if (UIManager.instance.winNewSystem.state == UIWindow.State.Opened)
        {
            UIManager.instance.winNewSystem.Close();
        }
    }
}
