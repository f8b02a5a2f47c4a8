using belratia.client;
using elnovik;
using cslib;

/// <summary>
/// Shows exactly one of three frames, chosen by watch mode: self, visitor or opponent.
/// </summary>
public class UIFrameSelector : UnityEngine.MonoBehaviour 
{
    public UnityEngine.GameObject frameSelf;
    public UnityEngine.GameObject frameVisit;
    public UnityEngine.GameObject framePrey;

    private UnityEngine.GameObject          currentFrame;
    
    private BetterList<UnityEngine.GameObject> framelist = new BetterList<UnityEngine.GameObject>();
    
    private void Awake()
    {
        framelist.Add(frameSelf);
        framelist.Add(frameVisit);
        framelist.Add(framePrey);
    }

    private void OnEnable()
    {
        // Subscribed only while enabled; paired with OnDisable.
        AccountSet.Instance.appointEvent += OnAppointAccount;

    }

    private void Start()
    {
        // The initial frame comes from the client's current watch mode.
        ReviseFrame(Client.instance.watchMode);
    }
    
    private void OnDisable()
    {
        AccountSet.Instance.appointEvent -= OnAppointAccount;
    }

    private void OnAppointAccount(WatchMode _watchMode, bool _manual)
    {
        if (!_manual)
        {
            //自动产生的监视。
            return;
        }
        ReviseFrame(_watchMode);
    }

    private void ReviseFrame(WatchMode _watchMode)
    {
        UnityEngine.GameObject lastFrame = this.currentFrame;

        // Other modes keep the current frame.
        switch (_watchMode)
        {
            case WatchMode.none:
                this.currentFrame = frameSelf;
                break;
            case WatchMode.friend:
                this.currentFrame = frameVisit;
                break;
            case WatchMode.prey:
                this.currentFrame = framePrey;
                break;
        }

        // A changed frame is switched in. The same frame only receives a Refresh message.
        if (lastFrame != this.currentFrame)
        {
            SwitchFrame(lastFrame, this.currentFrame);
        }
        else
        {
            this.currentFrame.SendMessage("Refresh", UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
    }

    private void SwitchFrame(UnityEngine.GameObject lastFrame, UnityEngine.GameObject currentFrame)
    {
        // Deactivated separately, so a previous frame outside the list is hidden too.
        if (lastFrame != null)
        {
            lastFrame.SetActive(false);
        }

        foreach (UnityEngine.GameObject go in framelist)
        {
            if (go != null)
            {
                go.SetActive(go == currentFrame);
            }
        }

        // Sent upwards, so the new frame and its parents receive RefreshInfo.
        currentFrame.SendMessageUpwards("RefreshInfo", UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

}
