using UnityEngine;
using System.Collections.Generic;
using cslib;
using elnovik;
using elnovik.excel;


/// <summary>
/// Singleton that creates each window on first request and keeps it. Windows are keyed by their
/// name in the UI library, so several properties could share one object if they used the same name.
/// </summary>
public class UIManager : MonoBehaviour
{
	#region windows
	/// <summary>
	/// Windows are keyed by their library name, not by property name. For example, winBuyItem is
	/// stored as "winConfirm" and winPVP as "winHeroFight".
	/// </summary>
	private Dictionary<string, GameObject> winDict = new Dictionary<string, GameObject>();
	
	public UIMissionWindow winMission {
		get {
			return QueryWindow<UIMissionWindow>("winMission", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIMissionChat winMissionChat {
		get {
			return QueryWindow<UIMissionChat>("winMissionChat", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIVipWindow winVip {
		get {
			return QueryWindow<UIVipWindow>("winVip", UIPanelRoot.Layer.Fourth);
		}
	}
	
	public UIStoreWindow winStore {
		get {
			return QueryWindow<UIStoreWindow>("winStore", UIPanelRoot.Layer.Fourth);
		}
	}
	
	public UIStoreageWindow winStoreage {
		get {
			return QueryWindow<UIStoreageWindow>("winStoreage", UIPanelRoot.Layer.Fourth);
		}
	}
	
	public UIChargeWindow winCharge {
		get {
			return QueryWindow<UIChargeWindow>("winCharge", UIPanelRoot.Layer.Fourth);
		}
	}
	
	public UIChargeSdkWindow winChargeSdk {
		get {
			return QueryWindow<UIChargeSdkWindow>("winChargeSdk", UIPanelRoot.Layer.Fourth);
		}
	}

	public UIChargeSdkPayWindow winChargeSdkPay {
		get {
			return QueryWindow<UIChargeSdkPayWindow>("winChargeSdkPay", UIPanelRoot.Layer.Fourth);
		}
	}

	public UILevelUpInfo winLevelUp {
		get {
			return QueryWindow<UILevelUpInfo>("winLevelUp", UIPanelRoot.Layer.First);
		}
	}
	
	
	public UIChargeResult winChargeResult {
		get {
			return QueryWindow<UIChargeResult>("winChargeResult", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIGarrisonRoot garrisonRoot {
		get {
			return QueryWindow<UIGarrisonRoot>("garrisonRoot", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIStoryWindow winStory {
		get {
			return QueryWindow<UIStoryWindow>("winStory", UIPanelRoot.Layer.First);
		}
	}

	public UINoticeWindow winNotice {
		get {
			return QueryWindow<UINoticeWindow>("winNotice", UIPanelRoot.Layer.Second);
		}	
	}

	public UIHeroFirstWindow winFirstHero {
		get {
			return QueryWindow<UIHeroFirstWindow>("winFirstHero", UIPanelRoot.Layer.Second);
		}	
	}



	public UIHeroCallon winHeroCallon {
		get {
			return QueryWindow<UIHeroCallon>("winHeroCallon", UIPanelRoot.Layer.Second);
		}	
	}

	public UIHeroCallWindow winHeroCall {
		get {
			return QueryWindow<UIHeroCallWindow>("winHeroCall", UIPanelRoot.Layer.Second);
		}
	}

	public UIGuideWindow winGuide {
		get {
			return QueryWindow<UIGuideWindow>("winGuide", UIPanelRoot.Layer.Second);
		}
	}
	
	public UICampWindow winCamp {
		get {
			return QueryWindow<UICampWindow>("winCamp", UIPanelRoot.Layer.Second);
		}
	}
	
	public UISweepWindow winSweep {
		get {
			return QueryWindow<UISweepWindow>("winSweep", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIFriendWindow winFriend {
		get {
			return QueryWindow<UIFriendWindow>("winFriend", UIPanelRoot.Layer.Second);
		}
	}

	public UIHeroBook winHeroBook {
		get {
			return QueryWindow<UIHeroBook>("winHeroBook", UIPanelRoot.Layer.Second);
		}
	}

	public UIActiveteMain winActive {
		get {
			return QueryWindow<UIActiveteMain>("winActive", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIBuyItemWindow winBuyItem {
		get {
			return QueryWindow<UIBuyItemWindow>("winConfirm", UIPanelRoot.Layer.First);
		}
	}
	
	public UIAddHeroNum winAddHeroNum {
		get {
			return QueryWindow<UIAddHeroNum>("winAddHeroNum", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIActionInfo winActionInfo {
		get {
			return QueryWindow<UIActionInfo>("winActionInfo", UIPanelRoot.Layer.Second);
		}
	}

	//比武令
	public UIAgainstTokenInfo winAgainstTokenInfo {
		get {
			return QueryWindow<UIAgainstTokenInfo>("winAgainstTokenInfo", UIPanelRoot.Layer.Second);
		}
	}
	//繁荣度
	public UIProsperityInfo winProsperityInfo {
		get {
			return QueryWindow<UIProsperityInfo>("winProsperityInfo", UIPanelRoot.Layer.Second);
		}
	}
	//忠诚度
	public UILoyaltyInfo winLoyaltyInfo {
		get {
			return QueryWindow<UILoyaltyInfo>("winLoyaltyInfo", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIMailWindow winMail {
		get {
			return QueryWindow<UIMailWindow>("winMail", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIPVPWindow winPVP {
		get {
			return QueryWindow<UIPVPWindow>("winHeroFight", UIPanelRoot.Layer.Second);
		}
	}
	
	public UINewSystemWindow winNewSystem {
		get {
			return QueryWindow<UINewSystemWindow>("winNewSystem", UIPanelRoot.Layer.First);
		}
	}
	
	public UIChitChatWindow winChitChat {
		get {
			return QueryWindow<UIChitChatWindow>("winChitChat", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIMessageBox winMessageBox {
		get {
			return QueryWindow<UIMessageBox>("winMessageBox", UIPanelRoot.Layer.First);
		}
	}
	
	public UIActiveteMain winGetReward {
		get {
			return QueryWindow<UIActiveteMain>("winReward", UIPanelRoot.Layer.Second);
		}
	}
	
	public UINetNotifyWindow winNetNotify {
		get {
			return QueryWindow<UINetNotifyWindow>("winNetNotify", UIPanelRoot.Layer.Second);
		}
	}
	
	public UISweepWindowNew winSweepNew {
		get {
			return QueryWindow<UISweepWindowNew>("winSweepNew", UIPanelRoot.Layer.Second);
		}
	}
	
	public UIItemTips winItemTips {
		get {
			return QueryWindow<UIItemTips>("winItemTips", UIPanelRoot.Layer.First);
		}
	}
	
	
	public UIDisSysterm winDisSysterm {
		get {
			return QueryWindow<UIDisSysterm>("winDisSysterm", UIPanelRoot.Layer.First);
		}
	}
	
#endregion
	//range
	public GameObject panelRoot_1st;
	public GameObject panelRoot_2nd;
	public GameObject panelRoot_3rd;
	public GameObject panelRoot_4th;
	public GameObject panelRoot_5th;

	public static UIResLibrary uiLib;
	

	public static UIManager instance {get;private set;}
	
	//初始化
	void Awake()
	{
		// Make sure it's okay to create an instance of this singelton,
		// and then mark this instance as the static one.
		if (UIManager.instance == null)
		{
			// The manager and every cached window survive scene loads, so windows are reused
			// rather than created again per scene.
			DontDestroyOnLoad(this.gameObject);
			UIManager.instance = this;
		}
		else
		{
			// A later copy leaves the static instance on the first one and does not load the
			// library.
			return;
		}
		
		//如果缓冲已初始化则返回
		if(uiLib != null)
			return;

		GameObject resObj = null;
		resObj = PrefabManager.instance.Query("UIXLOAD/uiLib");
		if(resObj != null)
		{
			// If the query finds nothing, uiLib stays null, and QueryWindow needs it to create any
			// window that is not cached yet.
			uiLib = resObj.GetComponent<UIResLibrary>();
		}
		
	}
	
	/// <summary>
	/// The layer only picks the parent when the window is first created; Third and any unlisted
	/// layer go to panelRoot_3rd. The result is null if the prefab has no T, and the object stays
	/// cached anyway.
	/// </summary>
	public T QueryWindow<T>(string name, UIPanelRoot.Layer layer) where T : Component {
		GameObject win;
		GameObject panelRoot;
		switch (layer) {
		case UIPanelRoot.Layer.First:
			panelRoot = panelRoot_1st;
			break;
		case UIPanelRoot.Layer.Second:
			panelRoot = panelRoot_2nd;
			break;
		case UIPanelRoot.Layer.Fourth:
			panelRoot = panelRoot_4th;
			break;
		case UIPanelRoot.Layer.Fifth:
			panelRoot = panelRoot_5th;
			break;
		default:
			panelRoot = panelRoot_3rd;
			break;
		}
		
		// On a cache hit the layer argument is ignored, so a window always stays under the root of
		// its first request.
		if(winDict.ContainsKey(name))
		{
			win = winDict[name];
		}
		else
		{
			win = NGUITools.AddChild(panelRoot, uiLib.Query(name));
			// Cached before GetComponent, so a failed component lookup still does not create a
			// second copy.
			winDict[name] = win;
		}
		return win.GetComponent<T>();
	}
	
	
	/// <summary>
	/// Closes only windows created through QueryWindow. It skips objects without a UIWindow and
	/// keeps the cache, so later requests reuse the same objects.
	/// </summary>
	public void CloseAll()
	{
		foreach(GameObject win in winDict.Values)
		{
			UIWindow uiWin = win.GetComponent<UIWindow>();
			if(uiWin != null)
			{
				uiWin.Close();
			} 
		}
	}
}
