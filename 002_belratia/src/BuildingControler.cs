using UnityEngine;
using cslib;
using elnovik.excel;
using elnovik.xml;
using elnovik;
using Building = elnovik.Building;

/// <summary>
/// Map controller for one ClientBuilding. It shows construct and harvest effects, sets the state
/// window mode, and routes clicks to collecting or to menus.
/// </summary>
public class BuildingControler : MonoBehaviour
{
    public float curPercent
    {
        get
        {
            // Fraction done, from 0 to 1. For example, stateTime 30 of maxStateTime 120 gives
            // 0.75.
            return 1f - thisBuilding.stateTime / thisBuilding.maxStateTime;
        }
    }
    public string countdownDisplay
    {
        get
        {
            // Fields are not zero-padded, so 3725 seconds shows as 1:2:5.
            int h = (int)thisBuilding.stateTime / 3600;
            int m = ((int)thisBuilding.stateTime % 3600) / 60;
            int s = ((int)thisBuilding.stateTime % 3600) % 60;
            string displayText = h.ToString() + ":" + m.ToString() + ":" + s.ToString();

            return displayText;
        }
    }

    private ClientBuilding _building;
    public  ClientBuilding thisBuilding
    {
        get { return _building; }
        // Each assignment adds a change handler. OnDisable removes it only from the building
        // assigned at that time.
        set
        {
            _building = value;
            _building.attributes.changedEvent += OnBuildingChanged;
        }
    }

    /// <summary>
    /// Only one building is selected across all controllers, because the selection is static.
    /// </summary>
    public static ClientBuilding currentSelected
    {
        get
        {
            return mCurSelected;
        }
    }

    public  GameObject partModle;

    GameObject _effectBuild;
    GameObject _effectHavest;

    private static ClientBuilding mCurSelected = null;

    void Start()
    {
        OnStateStart(thisBuilding.state);
    }

    void OnDisable()
    {
        _building.attributes.changedEvent -= OnBuildingChanged;
    }

    /// <summary>
    /// Only state changes matter. The old state's display is torn down before the new one is built.
    /// </summary>
    public void OnBuildingChanged(
        Attributes attributes, byte key, object oldValue, object newValue)
    {
        switch (key)
        {
            case ClientBuilding.stateIndex:
                OnStateEnd((Building.State)oldValue);
                OnStateStart((Building.State)newValue);
                break;
            default:
                break;
        }
    }

    void OnClick()
    {
        // Clicks are ignored while the camera is busy or while a window other than the main one
        // has focus.
        if (CamCtrl.Busying)
            return;

        Scene_Main scene_main = (Scene_Main)SceneBase.instance;
        if (scene_main == null || SceneBase.currentFocus != scene_main.winMain)
            return;

        //当前镜头锁定了其他物体时，不可点击
        if (CamCtrl.instance.LockedTarget != gameObject
            && CamCtrl.instance.LockedTarget != null)
            return;

        UIMessage.instance.ShowGuidePoint(false);

        // Clicking the building that is already selected does nothing.
        if (mCurSelected != thisBuilding)
        {
            UIMessage.SelectedShow(gameObject);

            //play sound
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxSelected"));

            if (thisBuilding.winState.hudMes.gameObject.activeSelf == false)
            {
                NGUITools.SetActiveChildren(thisBuilding.winState.gameObject, true);
                thisBuilding.winState.follow.target = transform;
            }

            // Per-type shortcuts that collect, harvest or open the center window return before
            // selection. Anything else falls through to selecting the building and opening its
            // menu.
            switch (thisBuilding.type)
            {
                case Building.Type.CENTER:
                    // The center window only opens when viewing your own town. In other modes a
                    // center click still returns here.
                    if (Client.instance.watchMode == WatchMode.none)
                    {
                        scene_main.winCenter.buildPosID = thisBuilding.position;
                        scene_main.winCenter.Open();
                        CamCtrl.instance.LockAt(null);
                    }
                    return;
                case Building.Type.TARVERN:
                case Building.Type.ARENA:
                    if (thisBuilding.state == Building.State.READY
                        || thisBuilding.state == Building.State.HARVEST)
                    {
                        if (HandleWatchMode())
                            thisBuilding.winState.RequestGains();
                        return;
                    }
                    break;
                case Building.Type.BARREN_LAND:
                case Building.Type.FARM:
                    // Weeds on barren land are cleared by producing at 1. A farm under
                    // construction is collected instead, barren land under construction watered.
                    if (thisBuilding.excelID == "weeds")
                    {
                        thisBuilding.winState.RequestProduce(1f);
                        return;
                    }
                    else if (thisBuilding.state == Building.State.BUILD)
                    {
                        thisBuilding.winState.RequestGains();
                        return;
                    }
                    break;
                case Building.Type.PRODUCT_FOOD:
                case Building.Type.PRODUCT_EQUIPMENT:
                case Building.Type.PRODUCT_SKILLSBOOK:
                case Building.Type.PRODUCT_RUNE:
                case Building.Type.PRODUCT_GEM:
                case Building.Type.UNION_CITY:
                case Building.Type.UNIT_FORBIDDEN_CITY:
                    if (thisBuilding.state == Building.State.HARVEST)
                    {
                        thisBuilding.RequestHarvest();
                        return;
                    }
                    break;
                case Building.Type.PRODUCT_UNIT:
                    if (thisBuilding.state == Building.State.HARVEST)
                    {
                        thisBuilding.winState.RequestGains();
                        return;
                    }
                    break;
                case Building.Type.RESOURCE_FOOD:
                case Building.Type.RESOURCE_GOLD:
                    // Resource buildings can also be collected when their warehouse holds stored
                    // output, even if they are not ready.
                    if (thisBuilding.state == Building.State.READY
                        || thisBuilding.state == Building.State.HARVEST
                        || thisBuilding.usedWareHouseCount > 0)
                    {
                        if (HandleWatchMode())
                            thisBuilding.winState.RequestGains();
                        return;
                    }
                    break;
                default:
                    break;
            }

            // While visiting a friend or raiding, a building is never selected and its menu never
            // opens.
            if (Client.instance.watchMode == WatchMode.friend
                || Client.instance.watchMode == WatchMode.prey)
                return;

            mCurSelected = thisBuilding;
            CamCtrl.instance.LockAt(gameObject);

            // Walls open the build window. All other types open the building window.
            if (thisBuilding.type == Building.Type.WALL)
                scene_main.winBuild.Open();
            else
                scene_main.winBuilding.Open();
        }
    }

    /// <summary>
    /// 处理观察模式
    /// notes:需对原模式作检查防止无效的劫持
    /// </summary>
    /// <returns></returns>
    bool HandleWatchMode()
    {
        // In challenge mode each collection counts against a limit. This returns false with a
        // prompt once preyTimes reaches the garrison's hero count.
        if (Client.instance.watchMode == WatchMode.prey)
        {
            var self = AccountSet.Instance.self;
            if (self.preyTimes >= AccountSet.Instance.self.encounterGarrison.heroNum)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_TimesLimit"));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Clears the selection, resets the camera, restores the main UI and drops the tutorial's
    /// forced control.
    /// </summary>
    public void CancleSelected()
    {
        mCurSelected = null;
        CamCtrl.instance.ResetCam(false);

        Scene_Main scene_main = (SceneBase.instance as Scene_Main);
        if (scene_main != null)
        {
            scene_main.BackUI();
        }
        
        TutorialLib.forceCtrl = false;
    }

    public void OnStateStart(Building.State state)
    {
        // Any state change deselects this building first, so an open menu never shows a stale
        // state.
        if (currentSelected == thisBuilding)
        {
            CancleSelected();
        }

        switch (state)
        {
            case Building.State.BUILD:
                BuildDisplay(true);
                thisBuilding.winState.showType = UIBuildingStateWindow.ShowType.ShowState;
                break;
            case Building.State.READY:
                ReadyDisplay(true);
                thisBuilding.winState.showType = UIBuildingStateWindow.ShowType.ShowBaseOnly;
                break;
            case Building.State.WORK:
            case Building.State.ESTABLISHED:
                WorkDisplay(true);
                thisBuilding.winState.showType = UIBuildingStateWindow.ShowType.ShowState;
                break;
            case Building.State.HARVEST:
                if (Client.instance.watchMode == WatchMode.prey)
                {
                    //战败了，但没强占资源点，没有被侵略，则资源点依旧处于开放状态
                    if (thisBuilding.robNum == 0)
                        HavestDisplay(true);
                }
                else
                {
                    HavestDisplay(true);
                }
                thisBuilding.winState.showType = UIBuildingStateWindow.ShowType.ShowBaseOnly;
                break;
            default:
                break;
        }

        // Refreshes after showType is set so the window uses the new mode.
        thisBuilding.winState.RefreshInfo();
    }

    /// <summary>
    /// Mirrors OnStateStart and removes only what that state added.
    /// </summary>
    public void OnStateEnd(Building.State state)
    {
        switch (state)
        {
            case Building.State.BUILD:
                BuildDisplay(false);
                break;
            case Building.State.READY:
                ReadyDisplay(false);
                break;
            case Building.State.WORK:
            case Building.State.ESTABLISHED:
                WorkDisplay(false);
                break;
            case Building.State.HARVEST:
                HavestDisplay(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only resource, tavern and arena buildings show the harvest effect while READY.
    /// </summary>
    void ReadyDisplay(bool forward)
    {
        Building.Type bType = thisBuilding.type;

        switch (bType)
        {
            case Building.Type.RESOURCE_FOOD:
            case Building.Type.RESOURCE_GOLD:
            case Building.Type.TARVERN:
            case Building.Type.ARENA:
                HavestDisplay(forward);
                break;
            default:
                break;
        }
    }

    void BuildDisplay(bool forward)
    {
        // Leaving construction removes the effect, shows the model again and plays the completion
        // sound.
        if (forward == false)
        {
            if(_effectBuild != null)
                NGUITools.Destroy(_effectBuild);
            if (partModle)
                partModle.SetActive(true);
            if (thisBuilding.winState)
                thisBuilding.winState.showType = UIBuildingStateWindow.ShowType.ShowBaseOnly;

            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxBuildComplete"));
        }
        else if (forward)
        {
            // An existing build effect is reused. Farms use the tree variant.
            if (!_effectBuild)
            {
                if (_building.type != Building.Type.FARM)
                    _effectBuild = NGUITools.AddChild(gameObject, Resources.Load("Fx/fxBuild") as GameObject);
                else
                    _effectBuild = NGUITools.AddChild(gameObject, Resources.Load("Fx/fxBuild_Tree") as GameObject);
            }
            // The model stays hidden while under construction.
            if (partModle)
                partModle.SetActive(false);
            if (thisBuilding.winState)
            {
                if (_building.type != Building.Type.FARM)
                    thisBuilding.winState.showType = UIBuildingStateWindow.ShowType.ShowState;
                else
                    thisBuilding.winState.showType = UIBuildingStateWindow.ShowType.ShowBaseOnly;
            }
        }
    }

    void WorkDisplay(bool forward)
    {
        if (forward == false)
        {
            if (thisBuilding.winState)
                thisBuilding.winState.showType = UIBuildingStateWindow.ShowType.ShowBaseOnly;
        }
        else if (forward)
        {
            if (thisBuilding.winState)
                thisBuilding.winState.showType = UIBuildingStateWindow.ShowType.ShowState;
        }
    }

    void HavestDisplay(bool forward)
    {
        if (forward == false)
        {
            if (_effectHavest)
            {
                NGUITools.Destroy(_effectHavest);
                _effectHavest = null;
            }
        }
        else if (forward)
        {
            // The effect is created once, so repeated calls keep the existing one.
            if (_effectHavest == null)
            {
                string fxName = "Fx/fxHavest";
                switch (thisBuilding.type)
                {
                    // Center keeps the default "Fx/fxHavest".
                    case Building.Type.CENTER:
                        break;

                    case Building.Type.PRODUCT_FOOD:
                    case Building.Type.TARVERN:
                        fxName = "Fx/fxHavest_Food";
                        break;
                    case Building.Type.ARENA:
                        fxName = "Fx/fxHavest_Money";
                        break;
                    case Building.Type.PRODUCT_EQUIPMENT:
                    case Building.Type.UNION_CITY:
                    case Building.Type.PRODUCT_RUNE:
                    case Building.Type.PRODUCT_GEM:
                    case Building.Type.PRODUCT_SKILLSBOOK:
                        // Product buildings choose the effect by template prefab, appended after
                        // an underscore to "Fx/fxHavest".
                        fxName = fxName + "_" + thisBuilding.template.unityPrefab;
                        break;
                    case Building.Type.PRODUCT_UNIT:
                    case Building.Type.UNIT_FORBIDDEN_CITY:
                        fxName = "Fx/fxHavest_SOILDER";
                        break;
                    default:
                        break;
                }

                _effectHavest = NGUITools.AddChild(gameObject, Resources.Load(fxName) as GameObject);
            }
        }
    }
}
