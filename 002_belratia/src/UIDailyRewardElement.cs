using UnityEngine;
using elnovik.excel;
using elnovik;

public class UIDailyRewardElement : UIActiveRewardElement
{
    public UIActive_SignIn02 parent;
    private DailySignIn _current;

    public void Show(DailySignIn dsi)
    {
        _current = dsi;
        SetData(string.Format("{0}", dsi.dailyReward.signDays), _current.dailyReward.materialGroup);

        objGotten.SetActive(false);
        btnGet.gameObject.SetActive(true);
        btnGet.isEnabled = false;

        // A day counts as reached once userSigns is at least signDays. A reward of 0 means it is
        // unclaimed.
        if (parent.userSigns >= dsi.dailyReward.signDays)
        {
            if (dsi.reward == 0)
                btnGet.isEnabled = true;
            else
            {
                objGotten.SetActive(true);
                btnGet.gameObject.SetActive(false);
            }
        }
    }

    public void Get()
    {
        if (_current.reward == 0)
        {
            // reward is not changed here, so disabling the button is what blocks repeat requests
            // until the next Show.
            btnGet.isEnabled = false;
            parent.DailyReward(_current);
        }
    }
}
