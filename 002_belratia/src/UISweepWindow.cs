using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using cslib;

/// <summary>
/// The flow runs in order: validate, show the bar, request after a delay, wait until the bar is
/// full, then list the drops with the server's chances.
/// </summary>
public class UISweepWindow : UIWindow 
{
	#region
	public ClientMissionGroup missionGroup;
	public UILabel lbFoodNeed;
	public UILabel lbActionNeed;
	public UILabel lbFoodHave;
	public UILabel lbActionHave;
	public UIButton btSweep;
	public UILabel lbTips;	
	public UISlider processBar;
	public UILabel bottomLabel;
	public UILabel bottomLabel2;
	
	public UILabel lbCostRMB;	
	public UISprite spriteRMB;
	public UILabel lbRanText; // 随机文本
	
	public UIGrid gridMaterial;	
	public UIGrid gridCommon;	
	
	public GameObject itemPrefabCommon;
	public GameObject itemPrefabMaterial;
	
	/// <summary>
	/// The request goes out 1.5 s after the click, but the result is shown only once the 3 s bar is
	/// full.
	/// </summary>
	private float processBarShowSecond = 3f; // 进度条时间
	private float curentSecond;	
	private float delayRequstSecond = 1.5f; 
	private bool isSweeping = false;
	
	GridItemBuffer<RewardElement> itemBufferCommon = new GridItemBuffer<RewardElement>();
	GridItemBuffer<RewardElement> itemBufferMaterial = new GridItemBuffer<RewardElement>();
	#endregion	
	
	#region 
	public void ShowWindow()
	{
		Open();
	}
	#endregion
	
	#region 界面控制
	
	protected override void OnOpen()
	{
		isSweeping = false;
		
		btSweep.isEnabled = true;
		
		// The handler is attached only while open, so sweep replies that arrive while closed are
		// ignored.
		Client.instance.response[ OperationCode.S2C.sweepFinish ].Event += Response_SweepResult;
		base.OnOpen ();
		
	}
	
	protected override void OnClose ()
	{
		Client.instance.response[ OperationCode.S2C.sweepFinish ].Event -= Response_SweepResult;		
		
		base.OnClose ();
	}
	
	public override void RefreshInfo()
	{
		DoRefresh(false, null);	
	}
	
	/// <summary>
	/// Without an account or a valid material group, the window is cleared and the sweep button
	/// disabled.
	/// </summary>
	private void DoRefresh(bool IsSweepFinish, List<float> chanceList)
	{
		ClientAccount account = AccountSet.Instance.current;
		if(account == null)
		{
			ClearWindow();
			return;
		}
		if(missionGroup.record.SweepNeedMaterialGroupID == null)
		{
			ClearWindow();
			return;
		}
		if(elnovik.excel._ExcelSet.Instance.materialGroup.Items.Keys.Contains(missionGroup.record.SweepNeedMaterialGroupID) == false)
		{
			ClearWindow();
			return;
		}
		
		lbFoodNeed.text = elnovik.excel._ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].food + "/";
		lbActionNeed.text = elnovik.excel._ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].action + "/";		
		lbFoodHave.text =  account.food.ToString();

		if(account.food < elnovik.excel._ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].food)
		{
			UITextLib.MarkCostText(lbFoodHave, false);
		}
		else
		{
			UITextLib.MarkCostText(lbFoodHave, true);			
		}
		
		lbActionHave.text = account.actionPower.ToString();
		if(account.actionPower < elnovik.excel._ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].action)
		{
			UITextLib.MarkCostText(lbActionHave, false);
		}
		else
		{
			UITextLib.MarkCostText(lbActionHave, true);	
		}
		
		// Free sweeps per day come from the VIP record. When none are left, up to
		// maxDepositSweepCount paid sweeps are offered at SweepCostDeposit. With a maximum of 5
		// and 5 used, 0 remain, so the paid path applies.
		if( account.vipRecord.maxSweepCount  - account.sweepCount <= 0)
		{
			if(account.depositSweepCount >= _XmlSet.Instance.accountParam.maxDepositSweepCount)
			{
				lbTips.text = UITextLib.Text("ui_Prompt_NoSweepCount");
				UITextLib.MarkCostText(lbTips, false);
				NGUITools.SetActive(btSweep.gameObject, false);
				NGUITools.SetActive(lbCostRMB.gameObject, false);
				NGUITools.SetActive(spriteRMB.gameObject, false);
			}
			else
			{
				lbTips.text = UITextLib.Text("ui_Prompt_RMBSweep");
					UITextLib.MarkCostText(lbTips, false);
				NGUITools.SetActive(btSweep.gameObject, true);
				NGUITools.SetActive(lbCostRMB.gameObject, true);
				NGUITools.SetActive(spriteRMB.gameObject, true);
				lbCostRMB.text = account.SweepCostDeposit.ToString();
				if (account.deposit < account.SweepCostDeposit)
				{
					UITextLib.MarkCostText(lbCostRMB, false);
				}
			}			
		}
		else
		{
			lbTips.text =  string.Format(UITextLib.Text("ui_TodaySweepCount"), (account.vipRecord.maxSweepCount - account.sweepCount).ToString());
			NGUITools.SetActive(btSweep.gameObject, true);
			btSweep.isEnabled = true;
			NGUITools.SetActive(lbCostRMB.gameObject, false);	
			NGUITools.SetActive(spriteRMB.gameObject, false);			
		}

		// Before a sweep the grids list the group's possible drops. After one they list them with
		// the returned chances.
		if(IsSweepFinish == false)
		{
			RefreshReward(missionGroup.record.SweepGiveMaterialGroupID, null);			
			bottomLabel.text = UITextLib.Text("ui_title_SweepBaseBefore");            
			bottomLabel2.text = UITextLib.Text("ui_title_SweepItemBefore");   			
		}
		else
		{
			RefreshReward(missionGroup.record.SweepGiveMaterialGroupID, chanceList);
			bottomLabel.text = UITextLib.Text("ui_title_SweepBaseAfter");            
			bottomLabel2.text = UITextLib.Text("ui_title_SweepItemAfter");	
		}
		
		NGUITools.SetActive(processBar.gameObject, false);

		NGUITools.SetActive(gridCommon.gameObject, true);
		
		NGUITools.SetActive(gridMaterial.gameObject, true);
		
		NGUITools.SetActive(bottomLabel.gameObject, true);
		
		NGUITools.SetActive(bottomLabel2.gameObject, true);
		
	}	
	void RefreshReward(string rewardPack, List<float> chanceList)
	{	
		List < ResFactorItem > itemsCommon = new List < ResFactorItem > ();
		List < ResFactorItem > itemsMaterial = new List < ResFactorItem > ();
		PackageHelper.Instance.Parse(rewardPack, itemsCommon, itemsMaterial, chanceList);
				
		itemBufferCommon.BeginFill (gridCommon, itemPrefabCommon);
		foreach(var item in itemsCommon)
		{
			RewardElement element = itemBufferCommon.Pick ();
			element.SetData (item, RewardElement.ShowType.reward);
		}
		itemBufferCommon.EndFill ();
		itemBufferMaterial.BeginFill (gridMaterial, itemPrefabMaterial);
		foreach(var item in itemsMaterial)
		{
			RewardElement element = itemBufferMaterial.Pick ();
			element.SetData (item, RewardElement.ShowType.reward);
		}
		itemBufferMaterial.EndFill ();
	}	
		
	/// <summary>
	/// The check order decides the message: food, action, sweep count, then deposit. Deposit
	/// matters only once the free sweeps are spent.
	/// </summary>
	private bool ValidateAndShowMessage()
	{
		ClientAccount account = AccountSet.Instance.current;
		if(account == null)
		{
			return false;
		}
		
		if(missionGroup == null)
		{
			return false;
		}
		if(account.food < elnovik.excel._ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].food)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoFood"));
			return false;
		}
		if(account.actionPower < elnovik.excel._ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].action)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoAction"));
			return false;
		}
		
		if(account.vipRecord.maxSweepCount  - account.sweepCount <= 0 && account.depositSweepCount >= _XmlSet.Instance.accountParam.maxDepositSweepCount)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoSweepCount"));			
			return false;			
		}
		else if(account.vipRecord.maxSweepCount  - account.sweepCount <= 0 && account.deposit < account.SweepCostDeposit)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));			
			return false;			
		}
		
		return true;
	}	
	
	public void OnClick_Sweep()
	{
		if(ValidateAndShowMessage() == false)
		{
			return;
		}
		OpenProcessBar();
		// The group id is captured now, so the delayed request uses the group shown at click time.
		StartCoroutine(DelaySecondRequestSweep(delayRequstSecond, missionGroup.id));
	}	
	
	public IEnumerator DelaySecondRequestSweep(float delays, string missionGroupID)
	{
		yield return new WaitForSeconds(delays);	
		Client.instance.gsMission.RequestSweep( missionGroupID ); 		
	}
	
	/// <summary>
	/// Tap-to-close is ignored while a sweep is running.
	/// </summary>
	public void OnClick()
	{
		if(this.state == State.Opened && isSweeping == false)
		{
			this.Close();
		}
	}
	
	
	private void Response_SweepResult(Dictionary<byte, object> parameters)
	{			
		StartCoroutine(doResultAfterProcessBarShowEnd(parameters));
	}
	
	/// <summary>
	/// Key 0 holds the group id. Keys 1 to Count-1 hold the chances in order, so 4 entries give 3
	/// chances. Without key 0, chanceList stays null.
	/// </summary>
	private void doResult( Dictionary<byte, object> parameters)
	{
		CloseProcessBar();
		
		string missionGroupID = null;
		List<float> chanceList = null;
		
		if(parameters.ContainsKey(0))
		{
			missionGroupID = (string)parameters[(byte)0];
			chanceList = new List<float>();
			for(int i = 1; i < parameters.Count; ++i)
			{
				chanceList.Add((float)parameters[(byte)i]);
			}
		}
		
		DoRefresh(true, chanceList);
	}
	
	/// <summary>
	/// Polling every 0.5 s can show the result up to half a second after the bar fills.
	/// </summary>
	private IEnumerator doResultAfterProcessBarShowEnd(Dictionary<byte, object> parameters)
	{
		while(curentSecond < processBarShowSecond)
		{
			yield return new WaitForSeconds(0.5f);			
		}
		doResult(parameters);		
	}
		
	private void OpenProcessBar()
	{
		isSweeping = true;
		curentSecond = 0;
		btSweep.isEnabled = false;
		NGUITools.SetActive(processBar.gameObject, true);
		processBar.sliderValue = 0;
		NGUITools.SetActive(gridCommon.gameObject, false);		
		NGUITools.SetActive(gridMaterial.gameObject, false);		
		NGUITools.SetActive(bottomLabel.gameObject, false);
		NGUITools.SetActive(bottomLabel2.gameObject, false);
		// sweepRanText is keyed by numbers as strings, starting at 1.
		lbRanText.text = UITextLib.Text(elnovik.excel._ExcelSet.Instance.sweepRanText.Items[Math.Random(1, elnovik.excel._ExcelSet.Instance.sweepRanText.Items.Count).ToString()].TextID);	
		
	}
	
	private void CloseProcessBar()
	{
		isSweeping = false;
		
		NGUITools.SetActive(processBar.gameObject, false);
		btSweep.isEnabled = true;
		

		
	}
	
	/// <summary>
	/// The clock stops once the slider reaches 1, at about 3 s, which is the point the result
	/// coroutine waits for. At 1.5 s the slider reads 0.5. OpenProcessBar resets the clock to 0.
	/// </summary>
	protected override void UpdateInfo()
	{	
		processBar.sliderValue = curentSecond / processBarShowSecond;
		if(processBar.sliderValue < 1)
		{
			curentSecond += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Leaves the sweep button disabled until a later refresh enables it.
	/// </summary>
	private void ClearWindow()
	{
		lbFoodNeed.text = string.Empty;			
		lbActionNeed.text = string.Empty;			
		lbFoodHave.text = string.Empty;			
		lbActionHave.text = string.Empty;
		lbTips.text = string.Empty;
		btSweep.isEnabled = false;
		NGUITools.SetActive(processBar.gameObject, false);
		NGUITools.SetActive(gridCommon.gameObject, false);		
		NGUITools.SetActive(gridMaterial.gameObject, false);		
	}
	#endregion
}
