using UnityEngine;
using System;
using elnovik;
using cslib;

/// <summary>
/// The HUD above one building shows its name and level, plus either a request timer or its
/// production state.
/// </summary>
public class UIBuildingStateWindow : MonoBehaviour
{
    public enum ShowType
    {
        ShowBaseOnly,
        ShowRequest,
        ShowState
    }

    /// <summary>
    /// This is static, so it is shared by every building HUD. It stays true from RequestProduce
    /// until OnRequestComplete.
    /// </summary>
    public static bool pressed = false;
    /// <summary>
    /// This is a global display toggle. Each instance keeps a copy in _option so Update can notice
    /// a change and refresh.
    /// </summary>
    public static bool option = true;
    private bool _option = true;

    public UIFollowTarget follow;
    public UISlider timerSlider;
    public HUDMes hudMes;
    public GameObject objBase;
    public UILabel labTime;
    public UILabel labName;
    public UILabel labLv;

    public ClientBuilding thisBuilding;

    float _requestTime;
    float _curTime;

    ShowType _showType;
    public ShowType showType
    {
        get { return _showType;  }
        // Setting the value refreshes the widgets immediately.
        set
        {
            _showType = value;
            RefreshInfo();
        }
    }

    void Update()
    {
        // After a toggle change the frame ends early, so the timer does not advance on that frame.
        if (option != _option)
        {
            _option = option;
            RefreshInfo();
            return;
        }
        switch (_showType)
        {
            case ShowType.ShowRequest:
                if (timerSlider != null)
                {
                    labTime.text = string.Empty;
                    // For example, a 2 s request at 1.5 s shows 0.75. A request time of 0 gives
                    // NaN, which is not below 1, so the request completes at once.
                    timerSlider.sliderValue = _curTime / _requestTime;

                    if (timerSlider.sliderValue < 1)
                        _curTime += Time.deltaTime;
                    else
                        OnRequestComplete(true);
                }
                break;
            case ShowType.ShowState:
                if (timerSlider != null && thisBuilding != null)
                {
                    timerSlider.sliderValue = thisBuilding.controller.curPercent;
                    labTime.text = thisBuilding.controller.countdownDisplay;
                    // While ExceptTime is set, the label shows the remaining time out of
                    // buildTime. For example, buildTime 60 and holdTime 15.4 show "44/60" and a
                    // slider of about 0.74.
                    if (thisBuilding.ExceptTime)
                    {
                        labTime.text = System.Math.Floor(thisBuilding.template.buildTime - thisBuilding.holdTime) + "/" + thisBuilding.template.buildTime;
                        timerSlider.sliderValue = (thisBuilding.template.buildTime - thisBuilding.holdTime) / thisBuilding.template.buildTime;
                    }
                    // An auditorium or warehouse appends used slots over its capacity from the
                    // building sheet.
                    if (thisBuilding.template.type == elnovik.Building.Type.AUDITORIUM
                        || thisBuilding.template.type == Building.Type.WAREHOUSE
                        )
                    {
                        labTime.text = labTime.text + "("
                            + thisBuilding.usedWareHouseCount + "/" +
                            elnovik.excel._ExcelSet.Instance.building.Items[thisBuilding.excelID].warehouseCount
                            + ")";
                    }
                }
                break;
        }
    }

    public void RefreshInfo()
    {
        labName.text = UITextLib.Text(thisBuilding.template.name);
        if (thisBuilding.type == Building.Type.MANOR)
        {
            // The manor shows rank + 1, so rank 0 displays as level 1.
            labLv.text = ( thisBuilding.owner.rank + 1 ).ToString();
        }
        else
        {
            labLv.text = thisBuilding.template.level.ToString();
        }
        // With the toggle off the base and timer are hidden, but ShowRequest and ShowState below
        // turn the timer back on.
        if (!_option)
        {
            UIMessage.SetUIWidgets(objBase, false);
            UIMessage.SetUIWidgets(timerSlider.gameObject, false);
        }
        switch (_showType)
        {
            case ShowType.ShowBaseOnly:
                if (option)
                {
                    UIMessage.SetUIWidgets(objBase, true);
                    UIMessage.SetUIWidgets(timerSlider.gameObject, false);
                }
                break;
            case ShowType.ShowRequest:
                UIMessage.SetUIWidgets(timerSlider.gameObject, true);
                break;
            case ShowType.ShowState:
                if (option)
                {
                    UIMessage.SetUIWidgets(objBase, true);
                }
                UIMessage.SetUIWidgets(timerSlider.gameObject, true);
                break;
        }
    }

    public void RequestProduce(float time)
    {
        pressed = true;
        _requestTime = time;
        // Each request restarts the timer from zero.
        _curTime = 0;

        showType = ShowType.ShowRequest;

        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxProgressPlay"));
    }

    public void OnRequestComplete(bool isCompleted)
    {
        // pressed is cleared whether or not the request completed.
        pressed = false;
        if (isCompleted)
        {
            // effects
            if (thisBuilding.type == Building.Type.BARREN_LAND && thisBuilding.excelID == "weeds")
            {
                thisBuilding.RequestHarvest();
                SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxGain_Weed"));
            }

            UIMessage.instance.bdMesHud = hudMes;
        }

        // The HUD returns to base-only only if it is still in request mode, so another mode set
        // meanwhile is kept.
        if (showType == ShowType.ShowRequest)
            showType = ShowType.ShowBaseOnly;
    }

    /// <summary>
    /// Each building type uses its first product, so its template must list at least one. Barren
    /// land sends a raw request instead of RequestProduce.
    /// </summary>
    public void RequestGains()
    {
        if (thisBuilding.type == Building.Type.CAMP || thisBuilding.type == Building.Type.AUDITORIUM)
        {
            thisBuilding.RequestProduce(thisBuilding.template.products[0]);
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxGain_Money"));
            FxLibrary.instance.PlayFx(thisBuilding.gameObject.transform.position, FxLibrary.instance.fxColorSmoke);
        }
        else if (thisBuilding.type == Building.Type.TARVERN || thisBuilding.type == Building.Type.FARM || thisBuilding.type == Building.Type.WAREHOUSE)
        {
            thisBuilding.RequestProduce(thisBuilding.template.products[0]);
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxGain_Food"));
            FxLibrary.instance.PlayFx(thisBuilding.gameObject.transform.position, FxLibrary.instance.fxColorSmoke);
        }
        else if (thisBuilding.type == Building.Type.MINE)
        {
            thisBuilding.RequestProduce(thisBuilding.template.products[0]);
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxGain_Food"));
            FxLibrary.instance.PlayFx(thisBuilding.gameObject.transform.position, FxLibrary.instance.fxColorSmoke);
        }
        else if (thisBuilding.type == Building.Type.BARREN_LAND)
        {
            var temp = new System.Collections.Generic.Dictionary<byte, object>();
            temp[(byte)0] = thisBuilding.position;
            temp[(byte)1] = 9;
            Client.instance.SendRequest((byte)OperationCode.C2S.building, temp);

            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxWarter"));
            FxLibrary.instance.PlayFx(thisBuilding.gameObject.transform.position, FxLibrary.instance.fxWater);
        }
        // Building messages are routed to this HUD so they appear above this building.
        UIMessage.instance.bdMesHud = hudMes;
    }
}
