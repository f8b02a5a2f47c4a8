using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UINewSys_Normal : UIWindow
{
    public UINewSystemWindow.SystemType type;

    public GameObject objInfo;
    public TweenPosition twIco;
    public UISprite hideMask;
    public TweenPosition twTalk;

    private Scene_Main _sceneRoot;

    protected override void OnOpen()
    {
        _sceneRoot = SceneBase.instance as Scene_Main;
    }

    public override void RefreshInfo()
    {
        // Puts the child back to its pre-animation state: info visible, talk hidden, icon tween
        // rewound.
        objInfo.SetActive(true);
        twTalk.gameObject.SetActive(false);
        twIco.gameObject.SetActive(true);
        hideMask.gameObject.SetActive(true);
        twIco.Reset();
    }

    public void StartPlay()
    {
        objInfo.SetActive(false);
        twIco.Play(true);
    }

    private void EndPlay()
    {
        twTalk.gameObject.SetActive(true);
        twTalk.Play(true);
        FxLibrary.AddFx(twIco.gameObject, "fxGetHeroStar");

        StartCoroutine(End());
    }

    /// <summary>
    /// Hides the mask and icon 0.3 s after the talk tween starts.
    /// </summary>
    private IEnumerator End()
    {
        yield return new WaitForSeconds(0.3f);
        hideMask.gameObject.SetActive(false);
        twIco.gameObject.SetActive(false);

        // The cast in OnOpen yields null outside Scene_Main, so no tutorial prompt is shown there.
        if (_sceneRoot != null)
        {
            _sceneRoot.winMain.ShowTutorPrompt(type);
        }
    }
}
