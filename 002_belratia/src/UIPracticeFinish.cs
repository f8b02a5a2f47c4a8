using UnityEngine;
using elnovik;
using elnovik.excel;
using belratia.client;
using cslib;
using System.Collections.Generic;

public class UIPracticeFinish : UIWindow {

	public string packID { get; set; }
	public UIGrid rewardGrid;
	public GameObject pbmisReward;
	public GameObject posFx;
	
	private GameObject _fx;	
	private GridItemBuffer<RewardElement> rewardBuffer = new GridItemBuffer<RewardElement>();

	protected override void OnOpen ()
	{
		// Responses stay suspended until OnClose resumes them, so the two calls must stay paired.
		Client.instance.SuspendResponse();
		// The shine effect is created once and replayed on later openings.
		if (_fx == null) {
			_fx = FxLibrary.AddFx (posFx, "fxUiShine");
		} else {
			_fx.GetComponent<ParticleSystem> ().Play ();
		}
		
	}

	protected override void OnClose() {
		Client.instance.ResumeResponse();
	}

	public override void RefreshInfo() {
		// Rebuilds the reward grid from the contents of packID.
		List<belratia.client.ResFactorItem> items = new List<belratia.client.ResFactorItem>();
		PackageHelper.Instance.Parse(packID, items);
		rewardBuffer.BeginFill(rewardGrid, pbmisReward);
		foreach(var item in items) {
			RewardElement rewardItem = rewardBuffer.Pick();
			rewardItem.SetData(item, RewardElement.ShowType.reward);
		}
		rewardBuffer.EndFill();	
	}
	
	void OnClick() {
		// Clicks close the window only once it is fully open.
		if(state == State.Opened) Close();
	}
}
