using UnityEngine;
using cslib;
using elnovik.excel;
using elnovik;

/// <summary>
/// 城府窗口
/// </summary>
public class UICenterWindow : UIWindow 
{
    #region 变量

    public UICenterInfo winCenterInfo;  //城府信息窗口
    public UIWindow winCenterAffairs;   //政务窗口
    public UIWindow winCenterResearch;  //科技研究窗口

    public UICheckbox chkCenterInfo;    //城府信息
    public UICheckbox chkCenterAffairs; //政务
    public UICheckbox chkCenterResearch;//科技研究

    public int buildPosID;
    #endregion

    #region unity

    protected override void OnOpen()
    {
        // Subscribed only while open, and removed in OnClosed by delegate equality.
        chkCenterInfo.onStateChange += new UICheckbox.OnStateChange(OnCheckInfo);
        chkCenterAffairs.onStateChange += new UICheckbox.OnStateChange(OnCheckAffaris);
        chkCenterResearch.onStateChange += new UICheckbox.OnStateChange(OnCheckResearch);
    }

    protected override void OnClosed()
    {
        chkCenterInfo.onStateChange -= new UICheckbox.OnStateChange(OnCheckInfo);
        chkCenterAffairs.onStateChange -= new UICheckbox.OnStateChange(OnCheckAffaris);
        chkCenterResearch.onStateChange -= new UICheckbox.OnStateChange(OnCheckResearch);

    }
    #endregion


    /// <summary>
    /// 刷新界面信息
    /// </summary>
    public override void RefreshInfo()
    {
        // If the box is already checked, setting it again would raise no state change, so the
        // window is opened directly. Otherwise, checking it fires OnCheckInfo, which opens the
        // window.
        if (chkCenterInfo.isChecked)
        {
            OpenChildWindow(winCenterInfo);
        }
        else
        {
            chkCenterInfo.isChecked = true;
        }
        // Assigned after opening. The info window reads it only in RankUp, on a click.
        winCenterInfo.buildPosID = buildPosID;
      
    }

    private void OnCheckInfo(bool isChecked)
    {
        if (isChecked)
        {
            OpenChildWindow(winCenterInfo);
        }
        else
        {
            CloseChildWindow(winCenterInfo);
        }
    }
    private void OnCheckAffaris(bool isChecked)
    {
        if (isChecked)
        {
            OpenChildWindow(winCenterAffairs);
        }
        else
        {
            CloseChildWindow(winCenterAffairs);
        }
    }

    private void OnCheckResearch(bool isChecked)
    {
        if (isChecked)
        {
            OpenChildWindow(winCenterResearch);
        }
        else
        {
            CloseChildWindow(winCenterResearch);
        }
    }

    #region event
    private void OnClick_Defense(GameObject sender)
    {
   
    }
    #endregion
}
