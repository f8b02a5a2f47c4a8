using UnityEngine;
using System.Linq;
using elnovik;

public class UIWatchHeroTips : MonoBehaviour {
	public UILabel curTimes;
	public UILabel totalTimes;

	// Use this for initialization
	void Start () {
		Refresh();
	}
	
	// Update is called once per frame
	void Update () {
		Refresh();
	}
	
	/// <summary>
	/// Runs every frame. Shows zero when the self account has no attention entry for the watched
	/// account.
	/// </summary>
	public void Refresh(){
		uint accid = AccountSet.Instance.current.id;
		Attention atk = AccountSet.Instance.self.attentionsClone.FirstOrDefault<Attention>(a=>a.accountID==accid);
		int times = 0;
		if(atk != null) times = atk.assistTimes;
		curTimes.text = "[ff0000]"+times;
		totalTimes.text = "[00ff00]"+AccountSet.Instance.self.heroesClone.Count;
	}
}
