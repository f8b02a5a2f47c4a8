using System;
using System.Collections;
using elnovik;
using UnityEngine;

/// <summary>
/// VIP status window: time left on the player's VIP, plus three tabs that show info for VIP ids 10,
/// 20 and 30.
/// </summary>
public class UIVipWindow : UIWindow
{
    public UISprite icoVipLevel;
    public UILabel lableftHours;
    public UISlider pbLeftTimes;
    public UILabel labLeftTimes;

    public UIVipinfo vipInfo;

    public UICheckbox chkVip_01;
    public UICheckbox chkVip_02;
    public UICheckbox chkVip_03;

    private elnovik.excel.VIP vipData;
    private float _leftTimes;
    private ClientAccount selfAccount
    {
        get { return AccountSet.Instance.self; }
    }

    protected override void OnOpen()
    {
        chkVip_01.onStateChange += new UICheckbox.OnStateChange(OnCheckVip1);
        chkVip_02.onStateChange += new UICheckbox.OnStateChange(OnCheckVip2);
        chkVip_03.onStateChange += new UICheckbox.OnStateChange(OnCheckVip3);
    }

    void OnCheckVip1(bool isChecked)
    {
        // Each tab reacts only to being checked. Unchecking does nothing.
        if (!isChecked)return;
        vipInfo.Refresh(10);
        UIMessage.SelectedShow(chkVip_01.gameObject);
    }

    void OnCheckVip2(bool isChecked)
    {
        if (!isChecked)return;
        vipInfo.Refresh(20);
        UIMessage.SelectedShow(chkVip_02.gameObject);
    }

    void OnCheckVip3(bool isChecked)
    {
        if (!isChecked)return;
        vipInfo.Refresh(30);
        UIMessage.SelectedShow(chkVip_03.gameObject);
    }

    public override void RefreshInfo()
    {
        vipData = elnovik.excel._ExcelSet.Instance.vip.Items[selfAccount.vip.ToString()];
        if (selfAccount.GetVipLevel != Account.VipLevel.none)
        {
            // salary is the VIP duration in hours from vipCreatetime. E.g. with salary 72 and 34
            // hours elapsed, 38 hours are left and the slider shows 38/72.
            TimeSpan timeSpan = selfAccount.vipCreatetime.AddHours(vipData.salary)
                                - DateTime.Now;

            // Truncates toward zero, so less than an hour left shows 0.
            int totalHours = (int) timeSpan.TotalHours;
            _leftTimes = (float)timeSpan.TotalSeconds;

            icoVipLevel.spriteName = vipData.name;
            lableftHours.text = string.Format(UITextLib.Text("ui_VipLeftHours"), totalHours);
            pbLeftTimes.sliderValue = 1f*totalHours/vipData.salary;
            labLeftTimes.text = UIMessage.TimeDisplay((int) _leftTimes);
        }
        else
        {
            pbLeftTimes.sliderValue = 0f;
            labLeftTimes.text = string.Empty;
            lableftHours.text = UITextLib.Text("ui_Prompt_NoVip");
        }
        
        // The coroutine calls RefreshInfo again after one second, so the countdown keeps updating
        // while this component runs.
        StartCoroutine(UpdateTimer());
    }

    IEnumerator UpdateTimer()
    {
        yield return new WaitForSeconds(1);
        RefreshInfo();
    }
}
