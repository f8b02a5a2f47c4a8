using UnityEngine;
using System.Collections;
using elnovik;
using cslib;

/// <summary>
/// Watch screen shown while visiting another player: the raid counter and repeating exit notices.
/// </summary>
public class UIWatchHeroList : MonoBehaviour {
	public UILabel lbPrayTimes;
	public UISlider pbPrayTimes;
	public UILabel lbPlayerName;

	private int _preyTimes;
	private ClientAccount _Account = AccountSet.Instance.self;

	void Start () {
		lbPlayerName.text = AccountSet.Instance.current.nickname;
		_preyTimes = 0;
		// Counts the garrison groups that hold a hero; this is the second value given to the bar.
		foreach (Garrison.Group group in _Account.encounterGarrison.groups) {
			if (group.hero != null) _preyTimes++;
		}
		UIMessage.FillInPbText(_Account.preyTimes, _preyTimes, lbPrayTimes, pbPrayTimes);

		int second = elnovik.xml._XmlSet.Instance.gameConfig.PreySecond;
		// A configured value of zero falls back to 29 seconds.
		if (second == 0) second = 29;
		StartCoroutine(WaitAndTips(second));
	}

	void OnEnable () {
		_Account.attributes.changedEvent += OnAccountChanged;
	}

	void OnDisable () {
		_Account.attributes.changedEvent -= OnAccountChanged;
	}

	void OnAccountChanged(Attributes attributes, byte key, object oldValue, object newValue){
		if (key == (byte)elnovik.Account.SyncKey.preyTimes) {
			UIMessage.FillInPbText(_Account.preyTimes, _preyTimes, lbPrayTimes, pbPrayTimes);
		}
	}

	/// <summary>
	/// Posts the notice, then repeats every 5 seconds with the time left; 29 shows 29, 24, 19, 14,
	/// 9, 4 and stops.
	/// </summary>
	IEnumerator WaitAndTips(int second){
		UIMessage.instance.SendMes(string.Format(UITextLib.Text("ui_Plunder_Exit"), second));
		yield return new WaitForSeconds(5f);
		second -= 5;
		if (second > 0) StartCoroutine(WaitAndTips(second));
	}
}
