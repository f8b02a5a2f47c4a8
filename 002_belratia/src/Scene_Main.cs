using System;
using elnovik.xml;
using belratia.client;
using UnityEngine;
using elnovik;
using elnovik.excel;
using System.Collections;
using System.Collections.Generic;
using Building = elnovik.Building;

/// <summary>
/// Home base scene. It builds the viewed account's buildings, shows the merchant, and routes the
/// back key and the main tutorial steps.
/// </summary>
public class Scene_Main : SceneBase {

	/// <summary>
	/// When set, Start runs OnGameBeginning, which clears this flag half a second later.
	/// </summary>
	public static bool isBeginning;
	/// <summary>
	/// InitScene reads this once: it focuses the camera on the ordnance building and then resets
	/// the flag.
	/// </summary>
	public static bool goOrdnance;
	public UIMainWindow winMain;
	public UIBuildingWindow winBuilding;
	public UIWindow winBuild;
	public GameObject posMerchant;
	public UIHeroMainWindow winHeroMain;
	public UIWindow winHeroList;
	public UICenterWindow winCenter { get { return QueryWindow<UICenterWindow>("winCenter"); } }
	public UIEquipWindow winEquip { get { return QueryWindow<UIEquipWindow>("winEquip"); } }
	public UITradeWindow winTrade { get { return QueryWindow<UITradeWindow>("winTrade"); } }
	public UITroopWindow winTroop { get { return QueryWindow<UITroopWindow>("winTroop"); } }
	public UIRankingListWindow winRankingList { get { return QueryWindow<UIRankingListWindow>("winRankingList"); } }
	public UIActive_Behavior winBehavior{ get { return QueryWindow<UIActive_Behavior>("winBehavior");}}
	public UILordMainWindow winLord { get { return QueryWindow<UILordMainWindow>("winLord"); } }
	public GameObject objMainSceneRoot;
	public CamCtrl mainCamCtrl;
	public GameObject sceneRes_main;
	public GameObject sceneRes_heroPlatform;
	public UITweener tw_heroPlatform;
	
	private ClientAccount self{get{return AccountSet.Instance.self;}}
	private ClientAccount current;
	private GameObject objMerchant;
	private int _lv = 2;
	private bool _finishReady{get{return MissionHelper.Instance.current.finishReady;}}
	private void Start()
	{
		StartScene ();
		sceneRes_main.SetActive (true);
		sceneRes_heroPlatform.SetActive (false);
		if (isBeginning) {
			StartCoroutine(OnGameBeginning());
		}
	}
	protected override IEnumerator InitScene()
	{
		Client.instance.gsManor.sceneReady= true;
		ScenesManager.instance.SetSceneMusic (ScenesManager.SceneMusicType.Main);
		if (objMainSceneRoot != null)
			objMainSceneRoot.SetActive (true);
		if (mainCamCtrl != null)
			mainCamCtrl.gameObject.SetActive (true);
		if (!UIPanelRoot.go.activeSelf)
			UIPanelRoot.go.SetActive (true);

		if (PrefabManager.instance != null) {
			PrefabManager.instance.ClearCach();		
		}

		// This reads current, which OnEnable has already set through ResetAccount before Start
		// runs.
		RefreshMerchant ();

		winMain.Open();
		
		yield return new WaitForSeconds (0.5f);
		// Mission chat runs only on the player's own base and only when a mission is active.
		if (current == self && MissionHelper.Instance.current != null) {
			if(MissionHelper.Instance.current.finishReady){
				TutorialLib.instance.StartMissionChat("finishReady");
			}
			else{
				TutorialLib.instance.StartMissionChat("enterMain");
			}
		}
		if (goOrdnance) {
			LookAtBuiliding (Building.Type.ORDNANCE);
			goOrdnance = false;
		}
	}
	void RefreshMerchant(){
		// The merchant appears only on the player's own base, once a camp is chosen, and at or
		// above the "merchant" tutor level.
		if (self.camp == Account.CampKey.None || self.level < _ExcelSet.Instance.tutorKey.Items ["merchant"].level || current != self)
			return;
		GameObject cPrefab = PrefabManager.instance.Query ("Building/merchant");
		objMerchant = NGUITools.AddChild (posMerchant, cPrefab);
	}
	void OnEnable ()
	{
		ResetAccount ();
	}
	void OnDisable ()
	{
		CleanupAccount ();
		if (SceneBase.currentFocus != null) {
			SceneBase.currentFocus.Close ();
		}
		gameObject.SetActive (false);
	}
/// <summary>
/// Encounter Scene
/// </summary>
/// <param name="sender">Sender.</param>
	public void OnClickEncounter(GameObject sender)
	{
		Client.instance.RequestChangeState(GameState.Type.randomWar);    
	}

	/// <summary>
	/// The previous account's instances and handlers are released first, so switching accounts
	/// leaves no duplicate subscriptions.
	/// </summary>
	public void ResetAccount()
	{
		if (current != null)
			CleanupAccount ();
		current = AccountSet.Instance.current;
		current.attributes.changedEvent += OnAccountChanged;
		foreach (KeyValuePair<int, Building> kvp in current.buildingsClone) {
			ClientBuilding building = kvp.Value as ClientBuilding;
			building.CreateInstance(); 
		}
		AddBuildingEvents ();
	}
	public void DelMerchant(){
		if (objMerchant != null) {
			Destroy(objMerchant);
		}
	}
	public void LookAtBuiliding(Building.Type bdType){
		ClientBuilding clientBD = current.FindBuilding (bdType)as ClientBuilding;
		if (clientBD != null) {
			CamCtrl.instance.LockAt(clientBD.gameObject);
			UIMessage.instance.ShowGuidePoint(true);
			winMain.Close();
		}
	}
	public void SwitchHeroPlatForm(bool showHeroPlatForm){
		sceneRes_main.SetActive (!showHeroPlatForm);
		sceneRes_heroPlatform.SetActive (showHeroPlatForm);
		if (showHeroPlatForm) {
			tw_heroPlatform.Reset();
			tw_heroPlatform.enabled = true;
		}
	}
	/// <summary>
	/// This must run while current is still set. It clears current last.
	/// </summary>
	void CleanupAccount()
	{
		foreach (KeyValuePair<int, Building> kvp in current.buildingsClone) {
			ClientBuilding building = kvp.Value as ClientBuilding;
			building.DestroyInstance();
		}
		current.attributes.changedEvent -= OnAccountChanged;
		RemoveBuildingEvents ();
		current = null;
	}

	void AddBuildingEvents()
	{
		foreach (KeyValuePair<int, Building> kvp in current.buildingsClone) {
			ClientBuilding building = kvp.Value as ClientBuilding;
			building.attributes.initializedEvent += OnBuildingInitialized;
			building.attributes.changedEvent += OnBuildingChanged;
		}
	}

	void RemoveBuildingEvents()
	{
		foreach (KeyValuePair<int, Building> kvp in current.buildingsClone) {
			ClientBuilding building = kvp.Value as ClientBuilding;
			building.attributes.initializedEvent -= OnBuildingInitialized;
			building.attributes.changedEvent -= OnBuildingChanged;
		}
	}

	void OnAccountChanged(cslib.Attributes attributes, byte key, object oldValue, object newValue)
	{
		switch (key) {
		// Instances are created only for the new indexes in [old, new). For example, 5 to 7
		// creates indexes 5 and 6. This assumes added buildings take consecutive indexes.
		case 10: // 建筑物数量发生变化
			for (int i = (int)oldValue; i < (int)newValue; i++) {
				(current.buildingsClone[i] as ClientBuilding).CreateInstance();
			}
			// Handlers are removed before being added again, so existing buildings stay subscribed
			// once and the new ones get subscribed.
			RemoveBuildingEvents();
			AddBuildingEvents();
			break;
		}
	}

	void OnBuildingInitialized(cslib.Attributes attributes, byte key, object oldValue, object newValue)
	{
		ClientBuilding building = (attributes as BuildingAttributes).owner as ClientBuilding;
		switch (key) {
		// Attribute key 2 rebuilds the building's scene instance, both at initialization and on
		// later changes.
		case 2:
			building.CreateInstance();		
			break;
		}
	}

	void OnBuildingChanged(cslib.Attributes attributes, byte key, object oldValue, object newValue)
	{
		ClientBuilding building = (attributes as BuildingAttributes).owner as ClientBuilding;
		switch (key) {
		case 2:
			building.CreateInstance();
			break;
		}
	}
	private IEnumerator OnGameBeginning()
	{
		// An account at level 10 or above has the main tutorial marked finished.
		if (current.level >= 10) {
			TutorialLib.instance.FinishTutorial(TutorialLib.Type.Main);
		}

		yield return new WaitForSeconds(0.5f);
		isBeginning = false;
	}

	private void Update()
	{
		ProcessInput();
	}
	private void ProcessInput(){
		if (Input.GetKeyUp(KeyCode.Escape)){
			if(UICostWindow.Instance.isActive){
				UICostWindow.Instance.Close();
				return;
			}
			// The cost window always closes first. Otherwise the back key is ignored while mission
			// chat has focus or the tutorial forces control.
			if(currentFocus != UIManager.instance.winMissionChat && !TutorialLib.forceCtrl)
				BackUI();
		}
		
		if(Input.GetKeyUp(KeyCode.LeftAlt)){
			int lv = 2;
			UIManager.instance.winLevelUp.ShowlevelUpMes(lv);
			lv++;
		}
	}
	bool _quit;
	/// <summary>
	/// Precedence: a pending quit, then the main window, then a selected building, then the hero
	/// window, otherwise reopen the main window.
	/// </summary>
	public override void BackUI(){
		if (_quit) {
			Application.Quit();
			return;
		}
		if (currentFocus == winMain && currentFocus.state == UIWindow.State.Opened) {
			// On the player's own base, the first press arms _quit for 3 seconds and a second
			// press within that time quits. When visiting, the press returns to the player's own
			// base.
			if(Client.instance.watchMode == WatchMode.none){
				UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_QuitMain"),3f);
				_quit = true;
				StartCoroutine(ReadyToQuit(3f));
			}
			else{
				Client.instance.RequestVisit(AccountSet.Instance.self.id);		
			}
			return;
		}
		
		if (BuildingControler.currentSelected != null) {
			BuildingControler.currentSelected.controller.CancleSelected();
			return;
		}
		// The hero window goes back to the window that had focus before it.
		if (currentFocus == winHeroMain) {
			lastFocus.Open();
			return;
		}
		winMain.Open ();
	}
	IEnumerator ReadyToQuit(float waitTime){
		yield return new WaitForSeconds (waitTime);
		_quit = false;
	}
	public override void DealTutorial(string missionID, TutorialLib.DealType dealType)
	{	
		int tutorKey = TutorialLib.instance.tutorKey(TutorialLib.Type.Main);
		// The passed missionID is ignored and the current mission's id is used instead.
		missionID = MissionHelper.Instance.current.id;
		// Before the main tutorial key reaches 1, only the mission system introduction is shown.
		if (tutorKey < 1) {
			UIManager.instance.winNewSystem.Show(UINewSystemWindow.SystemType.Mission);
			return;
		}
		ClientBuilding clientBD;
		switch (missionID) {
			//商人
		case "Main_Task40":
			// Once the mission is ready to finish, the camera is no longer steered. Main_Task115
			// is the one case that steers regardless.
			if(_finishReady)
				break;
			clientBD = current.FindBuilding (Building.Type.MERCHANT) as ClientBuilding;			
			if(clientBD != null){
				CamCtrl.instance.LockAt (clientBD.gameObject);
				UIMessage.instance.ShowGuidePoint(true);
				winMain.Close();
			}
			break;
			//军校
		case "Main_Task115":
			LookAtBuiliding (Building.Type.ORDNANCE);
			break;
		case "Main_Task155":
			if(_finishReady)
				break;
			LookAtBuiliding (Building.Type.ORDNANCE);
			break;
			//仓库
		case "Main_Task210":
			if(_finishReady)
				break;
			clientBD = current.FindBuilding (Building.Type.WAREHOUSE) as ClientBuilding;			
			if(clientBD != null){
				CamCtrl.instance.LockAt (clientBD.gameObject);
				UIMessage.instance.ShowGuidePoint(true);
				winMain.Close();
			}
			break;
		}
	}
}
