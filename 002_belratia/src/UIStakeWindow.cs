using UnityEngine;
using belratia.client;

public class UIStakeWindow : UIWindow {

    public BsChallenge bsChallg;
    public UISlider timerSlider;
    public UISlider timeIndicator;
    public GameObject icoAttack;
    public GameObject icoDefence;

    public bool isAttack;

    public override void RefreshInfo()
    {
        // The time indicator and the attack icon show only when attacking.
        timeIndicator.gameObject.SetActive(isAttack);
        icoAttack.SetActive(isAttack);
        icoDefence.SetActive(!isAttack);
    }

    protected override void UpdateInfo()
    {
        if (timerSlider != null && state == State.Opened)
        {
            // The fill is the elapsed share of stayTime, e.g. 3 of 10 s gives 0.3. stayTime must
            // not be zero.
            timerSlider.sliderValue = _openedTime / stayTime;
        }
    }
}
