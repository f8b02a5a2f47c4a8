using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base window with the lifecycle Closed → Opening → Opened → Closing. Update polls the group
/// tweens until all are disabled, then moves to the next state.
/// </summary>
[AddComponentMenu("NGUI/Interaction/UIWindow")]
public class UIWindow : MonoBehaviour
{
    public enum State
    {
        Closed,
        Opening,
        Opened,
        Closing,
    }

    /// <summary>
    /// A group of -1 means no tweens, so that transition happens at once.
    /// </summary>
    public int openTweenGroup = 0;
    public int closeTweenGroup = -1;
    /// <summary>
    /// While open, a full window hides UIPanelRoot.go and sets the main camera mask to 0. Closing
    /// sets the mask to 1 (layer 0 only) and shows the root again.
    /// </summary>
    public bool fullWindow = false;
    public bool focusWindow = false;

    /// <summary>
    /// Set by Open. OnEnable deactivates any window enabled without it.
    /// </summary>
    public bool isActive;

    protected List<UITweener> _openingList;
    protected List<UITweener> _closingList;

    /// <summary>
    /// Seconds to stay open before closing itself. A negative value means no limit, and 3 closes
    /// after 3 s open.
    /// </summary>
    public float stayTime = -1f;

    protected float _openedTime;

    State _state;

    bool _reOpen;
    bool _initTweener;

    System.Action _latestAction;

    List<UIWindow> _winChilds;

    public State state
    {
        get { return _state; }
    }

    public int winChilds
    {
        get
        {
            if (_winChilds != null)
                return _winChilds.Count;
            return 0;
        }
    }

    void OnEnable()
    {
        if (!isActive)
            gameObject.SetActive(false);
    }

    void OnDisable()
    {
        if (isActive && state != State.Closed)
        {   //不知道是什么情况下杀方法会出现状态为Open的情况
            if (fullWindow && _state == State.Opened && Camera.main != null)
                Camera.main.cullingMask = 1;
            _state = State.Closed;
            OnClosed();
            if (fullWindow && UIPanelRoot.go != null)
                UIPanelRoot.go.SetActive(true);
            isActive = false;
        }
    }

    /// <summary>
    /// Built once, on the first Play, from active children only. With equal groups, each tween
    /// joins both lists.
    /// </summary>
    void InitTweener()
    {
        _initTweener = true;

        _openingList = new List<UITweener>();
        _closingList = new List<UITweener>();

        UITweener[] tweeners = GetComponentsInChildren<UITweener>();
        if (tweeners != null)
        {
            for (int i = 0, imax = tweeners.Length; i < imax; ++i)
            {
                UITweener util = tweeners[i];

                if (util.tweenGroup == openTweenGroup)
                {
                    if (!_openingList.Contains(util))
                        _openingList.Add(util);
                }
                if (util.tweenGroup == closeTweenGroup)
                {
                    if (!_closingList.Contains(util))
                        _closingList.Add(util);
                }
            }
        }
    }

    void Update()
    {
        switch (_state)
        {
            case State.Closed:break;
            case State.Opening:
                bool isComplete = true;

                foreach (UITweener t in _openingList)
                    if (t.enabled)
                    {
                        isComplete = false;
                        break;
                    }

                if (isComplete)
                {
                    _state = State.Opened;
                    
                    OnOpened();

                    if (fullWindow && Camera.main != null)
                        Camera.main.cullingMask = 0;
                }
                break;
            case State.Opened:
                UpdateInfo();

                // Once Close moves the state on, this check stops.
                if (_openedTime >= stayTime && stayTime >= 0f)
                    Close();
                else
                    _openedTime += Time.deltaTime;
                break;
            case State.Closing:
                bool isComplete2 = true;

                foreach (UITweener t in _closingList)
                    if (t.enabled)
                    {
                        isComplete2 = false;
                        break;
                    }

                if (isComplete2)
                {
                    CloseImmediate();
                }
                break;
        }
    }

    /// <summary>
    /// Runs whatever action is pending when the delay ends, so a later request replaces an earlier
    /// one.
    /// </summary>
    IEnumerator DelayAction(float time)
    {
        yield return new WaitForSeconds(time);

        if (_latestAction != null)
            _latestAction();
    }

    /// <summary>
    /// Forces a fresh open. An opened window closes and reopens through _reOpen, and an opening one
    /// retries after 0.2 s.
    /// </summary>
    public virtual void Open(bool reopen)
    {
        if (!reopen)
        {
            Open();
            return;
        }

        switch (_state)
        {
            case State.Closed: 
                Open();
                break;
            case State.Opening:
                _latestAction = () => { Open(true); };
                StartCoroutine(DelayAction(0.2f));
                break;
            case State.Opened:
                _reOpen = true;
                Close();
                break;
            case State.Closing:
                _reOpen = true;
                break;
        }
    }

    public virtual void Open()
    {
        // Resets the stay timer even when the window is already open.
        _openedTime = 0;
        switch (_state)
        {
            case State.Closed: 
                // Enables and activates first so OnOpen and the tweens run on a live object. The
                // order is OnOpen, then tweens, then RefreshInfo.
                if (!enabled)
                    enabled = true;
                isActive = true;
                if(!gameObject.activeSelf)
                    gameObject.SetActive(true);

                if (focusWindow)
                    SceneBase.FocusWindow(this);

                if (fullWindow && UIPanelRoot.go != null)
                    UIPanelRoot.go.SetActive(false);

                OnOpen();
                Play(true);

                RefreshInfo();
                break;
            case State.Opening: break;
            // Opens again as soon as the close finishes.
            case State.Closing:
                _reOpen = true;
                break;
            case State.Opened: 
                RefreshInfo();
                break;
        }
    }

    public virtual void Close()
    {
        switch (_state)
        {
            case State.Closed: break;
            case State.Opening:
                // A close during opening is retried after 0.3 s. It is skipped when the object is
                // inactive, since a coroutine cannot start there.
                _latestAction = Close;
                if(gameObject.activeInHierarchy)
                    StartCoroutine(DelayAction(0.3f));
                break;
            case State.Opened:
                // Child windows close before OnClose runs.
                CloseAllChildWindow();

                OnClose();

                if (fullWindow && Camera.main != null)
                    Camera.main.cullingMask = 1;

                Play(false);
                break;
            case State.Closing: break;
        }
    }

    void Play(bool forward)
    {
        if (!_initTweener)
            InitTweener();

        if (forward)
        {
            // Input is taken while opening, and the collider is turned off as closing begins.
            if (collider)
                collider.enabled = true;

            // With no open tweens, the window opens within this call.
            if (openTweenGroup != -1 && _openingList != null && _openingList.Count > 0)
            {
                _state = State.Opening;
                PlayOpen();
            }
            else
            {
                _state = State.Opened;
                OnOpened();

                if (collider)
                    collider.enabled = true;

                if (fullWindow && Camera.main != null)
                    Camera.main.cullingMask = 0;
            }
        }
        else
        {
            if (collider)
                collider.enabled = false;

            if (closeTweenGroup != -1 && _closingList != null && _closingList.Count > 0)
            {
                _state = State.Closing;
                PlayClose();
            }
            else
            {
                CloseImmediate();
            }
        }
    }

    void CloseImmediate()
    {
        // The state becomes Closed before OnClosed runs. A pending reopen runs only after
        // deactivation, so it takes the full Closed path.
        _state = State.Closed;
        OnClosed();

        if (fullWindow && UIPanelRoot.go != null)
            UIPanelRoot.go.SetActive(true);

        if (gameObject.activeSelf)
            gameObject.SetActive(false);

        isActive = false;

        if (_reOpen)
        {
            Open();
            _reOpen = false;
        }
    }


    protected virtual void UpdateInfo()
    { }
    protected virtual void OnOpen()
    { }
    protected virtual void OnClose()
    { }
    protected virtual void OnOpened()
    { }
    protected virtual void OnClosed()
    { }

    public virtual void OnSelectElement(object element)
    { }

	public virtual void RefreshInfo()
	{ }

	public virtual void Back()
	{ }

    public virtual void OnShake(float progress)
    { }

    public virtual void OnShakeComplete(float time)
    { }

    /// <summary>
    /// With one shared group, the same tweens play forward to open and backward to close. Otherwise
    /// each group rewinds and plays forward.
    /// </summary>
    void PlayOpen()
    {
        foreach (UITweener util in _openingList)
        {
            if (openTweenGroup == closeTweenGroup)
                util.Play(true);
            else
            {
                util.Reset();
                util.Play(true);
            }
        }
    }

    void PlayClose()
    {
        foreach (UITweener util in _closingList)
        {
            if (openTweenGroup == closeTweenGroup)
                util.Play(false);
            else
            {
                util.Reset();
                util.Play(true);
            }
        }
    }

    /// <summary>
    /// Children are tracked so closing this window closes them. Opening the same child twice lists
    /// it twice.
    /// </summary>
    public void OpenChildWindow(UIWindow win)
    {
        if (_winChilds == null)
            _winChilds = new List<UIWindow>();

        win.Open();
        _winChilds.Add(win);
    }

    public void OpenChildWindow(UIWindow win, bool reopen)
    {
        if (_winChilds == null)
            _winChilds = new List<UIWindow>();

        win.Open(reopen);
        _winChilds.Add(win);
    }

    /// <summary>
    /// With no children ever opened, returns without closing win.
    /// </summary>
    public void CloseChildWindow(UIWindow win)
    {
        if (_winChilds == null)
            return;

        win.Close();
        _winChilds.Remove(win);
    }

    public void CloseAllChildWindow()
    {
        if (_winChilds == null)
            return;

        if (_winChilds.Count <= 0)
            return;

        foreach (UIWindow uiWin in _winChilds)
        {
            uiWin.Close();
        }
        _winChilds.Clear();
    }
}
