using System.Collections.Generic;
using belratia.client;
using elnovik.excel;
using UnityEngine;

public class UIStorageRewardWindow : UIWindow
{
	public GameObject prefab;

	public UIGrid grid;

	public UITweener twPos;
	public GameObject posGo;
	private GameObject _fx;

	private GridItemBuffer<RewardElement> itemBuffer = new GridItemBuffer<RewardElement> ();
	ClientAccount _selfAccount = AccountSet.Instance.current;
	/// <summary>
	/// Maps a material id to its amount. Fill it before RefreshInfo.
	/// </summary>
	public Dictionary<string,int> data=new Dictionary<string, int>();
	protected override void OnOpen ()
	{
		// The effect is created on the first open and replayed on later opens.
		if (_fx == null) {
			_fx = FxLibrary.AddFx (posGo, "fxGetReward");		
		} else {
			_fx.GetComponent<ParticleSystem> ().Play ();
		}
		twPos.Reset ();
	}

	protected override void OnOpened ()
	{
		SfxLibrary.instance.PlaySound (SfxLibrary.instance.Query ("sfxActionSucceed"));
	}

	public override void RefreshInfo ()
	{	
		// The buffer reuses grid items. EndFill must follow the loop.
		itemBuffer.BeginFill (grid, prefab);
		foreach (var i in data) {
			RewardElement re = itemBuffer.Pick ();
			ResFactorItem f=new ResFactorItem(ResFactorItem.Type.material,i.Key,i.Value,0,1);

			re.SetData (f,RewardElement.ShowType.reward);
		}

		itemBuffer.EndFill ();
		// The tween plays only when there is more than one reward. A single reward stays at the
		// reset position.
		if (data.Count > 1) {
			twPos.Play (true);
		} else {
			twPos.Reset ();
		}
	}

	void OnClick ()
	{
		Close ();
	}



}
