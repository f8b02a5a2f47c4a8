// The start (the host's part of Unity): a builder for each scene the client loads. Engine scenes are not written: each builder makes only the
// objects, names and components the code looks for; the engine stand-in's placeholder rule fills their serialised fields, and a builder sets only
// the fields that rule cannot (a subclass, an array, a flag, a wired target).
using UnityEngine;
using elnovik;
using elnovik.excel;

public static class Scenes
{
	/// <summary>
	/// The scene the Player loads first (build index 0).
	/// </summary>
	public const string First = "Start";

	/// <summary>
	/// The number of building plots under "buildingPosisions" in the Main scene.
	/// </summary>
	public const int BuildingPositions = 40;

	public static void RegisterAll()
	{
		Application.RegisterScene(First, Start);
		Application.RegisterScene("Cover", Cover);
		Application.RegisterScene("Login", Login);
		Application.RegisterScene("RoleSelect", RoleSelect);
		Application.RegisterScene("Newbie", Newbie);
		Application.RegisterScene("Main", MainScene);
		Application.RegisterScene("Level", LevelScene);
		Application.RegisterScene("BattleUI", BattleUI);
		Application.RegisterScene("WarSelect", WarSelect);
		Application.RegisterScene("HeroPractice", HeroPractice);
		Application.RegisterScene("PVP", () => SceneRoot<Scene_PVP>());
		Application.RegisterScene("Domain", Domain);
		Application.RegisterScene("HeroPlatform", HeroPlatform);
		Application.RegisterScene("HeroTrain", () => SceneRoot<Scene_HeroTrain>().gameObject.AddComponent<CameraInPlace>());
		MilitaryPrefabs();
		Resources.RegisterPrefab("UIXLOAD/winHeroCallon", go => HeroCallon(go.AddComponent<UIHeroCallon>()));
		Resources.RegisterPrefab("UIXLOAD/winFirstHero", FirstHero);
		Resources.RegisterPrefab("UIXLOAD/winHeroBook", HeroBook);
		Resources.RegisterPrefab("UI/Main/winEquip", Equipment);
		Resources.RegisterPrefab("UI/uiBuildingState", BuildingState);
		Resources.RegisterPrefab("UI/Main/winCenter", CenterWindow);
		Resources.RegisterPrefab("UI/Main/winLord", LordWindow);
		Resources.RegisterPrefab("UIXLOAD/winCamp", CampWindow);
		Resources.RegisterPrefab("UIXLOAD/winNotice", NoticeWindow);
		Resources.RegisterPrefab("UIXLOAD/winStoreage", StorageWindow);
		Resources.RegisterPrefab("UIXLOAD/winStore", StoreWindow);
		Resources.RegisterPrefab("UIXLOAD/winVip", VipWindow);
		Resources.RegisterPrefab("Building/merchant", Merchant);
		Resources.RegisterPrefab("UIXLOAD/winActive", ActiveWindow);
		Resources.RegisterPrefab("UIXLOAD/winMail", MailWindow);
		Resources.RegisterPrefab("UIXLOAD/winChitChat", ChitChatWindow);
		Resources.RegisterPrefab("UI/Main/winRankingList", RankingListWindow);
		Resources.RegisterPrefab("UI/Main/winTrade", win => win.AddComponent<TweenScale>().duration = 0.3f);
		Resources.RegisterPrefab("UIXLOAD/winHeroFight", HeroFightWindow);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The scene's UI root, holding its controller; SceneBaseRoot hands the controller to the scene change that loaded it.
	/// </summary>
	static T SceneRoot<T>() where T : SceneBase
	{
		GameObject root = new GameObject("UI Root (2D)");
		T scene = root.AddComponent<T>();
		root.AddComponent<SceneBaseRoot>();
		return scene;
	}

	static void Start()
	{
		new GameObject("Logo").AddComponent<UIStartLogo>();
	}

	/// <summary>
	/// The persistent managers on one root named "Client" (the object the platform answers), with the cost window the scenes share, kept across scene loads by the
	/// DontDestroyOnLoad of Client, ScenesManager and UIManager; then the cover and its update window, whose settings are the text asset
	/// Resources "Data/update" and whose main window is the cover's.
	/// </summary>
	static void Cover()
	{
		GameObject client = new GameObject("Client");
		client.AddComponent<Client>();
		client.AddComponent<PrefabManager>();
		client.AddComponent<UITextLib>();
		client.AddComponent<InstanceHolder>();
		client.AddComponent<SfxLibrary>();
		client.AddComponent<FxLibrary>();
		client.AddComponent<ScenesManager>();

		GameObject ui = Child(client, "UI");
		UIManager manager = ui.AddComponent<UIManager>();
		manager.panelRoot_1st.AddComponent<UIPanelRoot>().panelLayer = UIPanelRoot.Layer.First;
		manager.panelRoot_2nd.AddComponent<UIPanelRoot>().panelLayer = UIPanelRoot.Layer.Second;
		manager.panelRoot_3rd.AddComponent<UIPanelRoot>().panelLayer = UIPanelRoot.Layer.Third;
		manager.panelRoot_4th.AddComponent<UIPanelRoot>().panelLayer = UIPanelRoot.Layer.Fourth;
		manager.panelRoot_5th.AddComponent<UIPanelRoot>().panelLayer = UIPanelRoot.Layer.Fifth;
		ui.AddComponent<UIMessage>();
		Child(ui, "winScrollSystemNotice").AddComponent<UIScrollSystemNoticeWindow>();
		Child(ui, "winScrollBattleNotice").AddComponent<UIScrollBattleWindow>();
		Child(ui, "winCost").AddComponent<UICostWindow>();

		GameObject root = new GameObject("UI Root (2D)");
		GameObject winUpdate = Child(root, "winUpdate");
		winUpdate.AddComponent<UIUpdateApkWindow>();
		Component update = winUpdate.AddComponent("AutoUpdateApk");
		Scene_Cover cover = root.AddComponent<Scene_Cover>();
		root.AddComponent<SceneBaseRoot>();
		Set(update, "updateXml", Resources.Load("Data/update") as TextAsset);
		Set(update, "uiMainWin", cover.winCover);
	}

	/// <summary>
	/// Sets a serialised field of a script the host cannot name (the class is internal), as the engine's scene loader does.
	/// </summary>
	static void Set(Component component, string field, object value)
	{
		component.GetType().GetField(field).SetValue(component, value);
	}

	/// <summary>
	/// The start button sends its function (StartGame or Connect) to the scene controller.
	/// </summary>
	static void Login()
	{
		Scene_Login login = SceneRoot<Scene_Login>();
		login.mesBtnStart.target = login.gameObject;
		Child(login.gameObject, "backdrop").AddComponent<UILoginBackdrop>();
	}

	/// <summary>
	/// The scene's leading hero (its inspector value heroID: the male leading role of the hero table) and, in its resources, the start button
	/// wired to OnClick_Start.
	/// </summary>
	static void RoleSelect()
	{
		Scene_RoleSelect roleSelect = SceneRoot<Scene_RoleSelect>();
		roleSelect.heroID = "Hero_LvZiLing";
		GameObject start = Child(roleSelect.objSceneResouce, "btnStart");
		start.AddComponent<BoxCollider>();
		UIButtonMessage message = start.AddComponent<UIButtonMessage>();
		message.target = roleSelect.gameObject;
		message.functionName = "OnClick_Start";
	}

	/// <summary>
	/// The sign-in window's inputs (the nickname and the invite code, each an input showing its text in that label) and its camp
	/// checkboxes, a radio group under the window whose changes go to the window's OnCheckCamp_* functions.
	/// </summary>
	static void Newbie()
	{
		UISignInWindow signIn = SceneRoot<Scene_Newbie>().winSignIn;
		foreach (UILabel label in new[] { signIn.libNickName, signIn.lbInviteCode })
		{
			label.gameObject.AddComponent<UIInput>().label = label;
		}
		foreach (UICheckbox camp in new[] { signIn.chkCamp_Wei, signIn.chkCamp_Shu, signIn.chkCamp_Wu })
		{
			camp.radioButtonRoot = signIn.transform;
			camp.eventReceiver = signIn.gameObject;
			camp.functionName = "OnCheckCamp_" + camp.name.Substring("chkCamp_".Length);
		}
	}

	/// <summary>
	/// Scene_Main on "UI Root (2D)" with the dynamic panel root that building HUDs go under; the building plots "0", "1", ...; the main camera.
	/// The main window is the focus that the HUD's buttons open their windows from. The frames the watch mode chooses: frameVisit holds the
	/// visit's panel and the bar whose btnBye leaves.
	/// </summary>
	static void MainScene()
	{
		Scene_Main main = SceneRoot<Scene_Main>();
		main.winMain.focusWindow = true;
		HeroWindows(main);
		OptionWindow(main.winMain);
		Child(main.gameObject, "dynamicRoot").AddComponent<UIPanelRoot>().isDynamicRoot = true;
		GameObject positions = new GameObject("buildingPosisions");
		for (int i = 0; i < BuildingPositions; i++)
		{
			Child(positions, i.ToString());
		}
		new GameObject("Main Camera").AddComponent<Camera>();
		UIFrameSelector frames = Child(main.gameObject, "frames").AddComponent<UIFrameSelector>();
		frames.frameVisit.AddComponent<UIVisitInfo>();
		GameObject watch = Child(frames.frameVisit, "watchAccount");
		watch.AddComponent<UIWatchAccount>();
		UIButtonMessage bye = Child(watch, "btnBye").AddComponent<UIButtonMessage>();
		bye.target = watch;
		bye.functionName = "OnClick_Bye";
		main.winBuild = Replace<UIBuildWindow>(main.winBuild);
		main.winBuild.focusWindow = true;
		UIBuildingWindow building = main.winBuilding;
		building.focusWindow = true;
		building.winUp = Replace<UIBuildingUpWindow>(building.winUp);
		building.winCombin = Replace<UIBuildingCombineWindow>(building.winCombin);
		building.winMove = Replace<UIBuildingMove>(building.winMove);
		building.winSell = Replace<UISellWindow>(building.winSell);
		building.winSpeedUp = Replace<UISpeedUpWindow>(building.winSpeedUp);
		UIProduceWindow produce = Replace<UIProduceWindow>(building.winProduce);
		building.winProduce = produce;
		HeroItem(produce.winBdHero);
		UIRecruitWindow recruit = Replace<UIRecruitWindow>(building.winRecruit);
		building.winRecruit = recruit;
		HeroItem(recruit.winBdHero);
	}

	/// <summary>
	/// The hero list's item: its checkbox reports a pick to the item (OnSelect).
	/// </summary>
	static void HeroItem(UIBuildHero list)
	{
		UIBuildHeroListItem item = list.prefabItem.AddComponent<UIBuildHeroListItem>();
		item.uiCheck.eventReceiver = item.gameObject;
		item.uiCheck.functionName = "OnSelect";
	}

	/// <summary>
	/// A building's HUD: its time label is drawn on its timer slider, and its name and level on its base, each hidden with its part.
	/// </summary>
	static void BuildingState(GameObject prefab)
	{
		UIBuildingStateWindow hud = prefab.AddComponent<UIBuildingStateWindow>();
		hud.labTime.transform.parent = hud.timerSlider.transform;
		hud.labName.transform.parent = hud.objBase.transform;
		hud.labLv.transform.parent = hud.objBase.transform;
	}

	/// <summary>
	/// The main window's option window and its list (a window of its own, not the main window that the rule would give): the mute button (its checkbox on it), the building HUD checkbox reporting to the
	/// option window, and the platform's jump buttons.
	/// </summary>
	static void OptionWindow(UIMainWindow winMain)
	{
		UIOptionWindow option = Replace<UIOptionWindow>(winMain.winOption);
		GameObject go = option.gameObject;
		winMain.winOption = option;
		option.twButton = Child(go, "btnOption").AddComponent<TweenPosition>();
		option.winGcRoot = ChildWindow<UIWindow>(option, "winGcRoot");
		GameObject mute = Child(option.winGcRoot.gameObject, "btnMute");
		mute.AddComponent<UICheckbox>();
		mute.AddComponent<UIMuteOption>();
		UICheckbox hud = Child(option.winGcRoot.gameObject, "chkBuildingState").AddComponent<UICheckbox>();
		hud.eventReceiver = go;
		hud.functionName = "OnTurnoffShow";
		Child(option.winGcRoot.gameObject, "userHome").AddComponent<UIUserHome>();
	}

	/// <summary>
	/// The manor's hero windows: the hero window (list, handbook and catch tabs, a radio group) opening the scene's hero main window;
	/// the hero main window's tabs (a radio group), its info window's child windows, star row and affair labels (one for each trait of
	/// the affair hero table), its skill slots and book element, its relation element with two buff lines and the partners' cards
	/// (name, picture and level: a partner the account lacks has no state);
	/// and the cost window that confirms a skill's cost.
	/// </summary>
	static void HeroWindows(Scene_Main main)
	{
		UIHeroWindow heroWindow = Replace<UIHeroWindow>(main.winHeroList);
		main.winHeroList = heroWindow;
		heroWindow.winHeroBook = Replace<UIHeroCallWindow>(heroWindow.winHeroBook);
		heroWindow.winHeroCallon = HeroCallon(Replace<UIHeroCallon>(heroWindow.winHeroCallon));
		heroWindow.winHeroList.winHeroMain = main.winHeroMain;
		foreach (UICheckbox tab in new[] { heroWindow.chkHeroList, heroWindow.chkHeroBook, heroWindow.chkHeroCallon })
		{
			tab.radioButtonRoot = heroWindow.transform;
		}
		foreach (UICheckbox tab in new[] { main.winHeroMain.chkHeroInfo, main.winHeroMain.chkHeroEquip, main.winHeroMain.chkHeroSkill })
		{
			tab.radioButtonRoot = main.winHeroMain.transform;
		}
		UIHeroSkillWindow skills = main.winHeroMain.winHeroSkill;
		skills.slotRoot.placelElements = new UISkillPlaceElement[SkillTree.mainPos + 1];
		for (int i = 0; i < skills.slotRoot.placelElements.Length; i++)
		{
			UISkillPlaceElement place = Child(skills.slotRoot.gameObject, "slot" + i).AddComponent<UISkillPlaceElement>();
			place.index = i;
			place.functionName = "OnSlotSelected";
			place.checkBox.eventReceiver = place.gameObject;
			place.checkBox.radioButtonRoot = skills.slotRoot.transform;
			skills.slotRoot.placelElements[i] = place;
		}
		UISkillBookElement book = skills.bookRoot.bookPrefab.AddComponent<UISkillBookElement>();
		book.checkBox.eventReceiver = book.gameObject;
		UIRelationElement relation = main.winHeroMain.winRelation.relationPrefab.AddComponent<UIRelationElement>();
		relation.labBuff = new[] { Child(relation.gameObject, "labBuff0").AddComponent<UILabel>(), Child(relation.gameObject, "labBuff1").AddComponent<UILabel>() };
		UIHeroList partner = relation.heroPrefab.AddComponent<UIHeroList>();
		foreach (Component mark in new Component[] { partner.labHeroState, partner.icoAdvance, partner.icoState })
		{
			Object.DestroyImmediate(mark.gameObject);
		}
		UIHeroInfo info = main.winHeroMain.winHeroInfo;
		info.winBase = ChildWindow<UIWindow>(info, "winBase");
		info.winTips = ChildWindow<UIHeroTips>(info, "winTips");
		info.winTrans = ChildWindow<UIWindow>(info, "winTrans");
		UILevelUpWindow levelUp = ChildWindow<UILevelUpWindow>(info, "winLevelUp");
		info.winLevelUp = levelUp;
		levelUp.prefabItem.AddComponent<UICheckbox>().eventReceiver = levelUp.prefabItem;
		info.winEquip = ChildWindow<UIWindow>(info, "winEquip");
		info.uiStarLevel.starsList = new UISprite[elnovik.xml._XmlSet.Instance.heroParam.global.maxStarGrade];
		for (int i = 0; i < info.uiStarLevel.starsList.Length; i++)
		{
			info.uiStarLevel.starsList[i] = Child(info.uiStarLevel.gameObject, "star" + i).AddComponent<UISprite>();
		}
		foreach (string trait in System.Enum.GetNames(typeof(elnovik.excel.AttributeType)))
		{
			Child(info.affairRoot.gameObject, trait).AddComponent<UILabel>();
		}
	}

	/// <summary>
	/// The window of that subclass in place of the plain one the rule made on a placeholder.
	/// </summary>
	static T Replace<T>(UIWindow placeholder) where T : UIWindow
	{
		GameObject go = placeholder.gameObject;
		Object.DestroyImmediate(placeholder);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A child window of a window: the rule that fills a field of type UIWindow would give the window it sits in.
	/// </summary>
	static T ChildWindow<T>(Component window, string name) where T : UIWindow
	{
		return Child(window.gameObject, name).AddComponent<T>();
	}

	/// <summary>
	/// The platform's main window is the scene's focus. The summon window's manor scene (the field the rule fills with a new Scene_Main)
	/// is kept inactive, with its camera tween; its item list holds one item for each summon item of the summonHero config; its child
	/// windows and the dismiss windows' are their own.
	/// </summary>
	static void HeroPlatform()
	{
		Scene_HeroPlatform platform = SceneRoot<Scene_HeroPlatform>();
		platform.gameObject.AddComponent<CameraInPlace>();
		platform.winHeroPlatForm.focusWindow = true;
		UISummonHero summon = platform.winHeroPlatForm.winSumonHero;
		summon.sceneRoot.gameObject.SetActive(false);
		summon.sceneRoot.tw_heroPlatform = summon.sceneRoot.gameObject.AddComponent<TweenPosition>();
		summon.winUseItem = ChildWindow<UIWindow>(summon, "winUseItem");
		summon.winSummon = ChildWindow<UIWindow>(summon, "winSummon");
		summon.winCoolDown = ChildWindow<UIWindow>(summon, "winCoolDown");
		summon.winDelHero = platform.winHeroPlatForm.winDelHero;
		summon.winHeroMax = ChildWindow<UIWindow>(summon, "winHeroMax");
		summon.labHeroMax.transform.parent = summon.winHeroMax.transform;
		UIDelHeroWindow dismiss = platform.winHeroPlatForm.winDelHero;
		dismiss.winBase = ChildWindow<UIWindow>(dismiss, "winBase");
		UIDelHeroList list = dismiss.winDelHeroList;
		list.winHeroList = ChildWindow<UIWindow>(list, "winHeroList");
		list.heroListRoot.transform.parent = list.winHeroList.transform;
		list.lbPromptNoHero.transform.parent = list.winHeroList.transform;
		list.winHeroSelected = ChildWindow<UIWindow>(list, "winHeroSelected");
		list.selectedHeroTips = new UITips_HeroInfo[2];
		for (int i = 0; i < list.selectedHeroTips.Length; i++)
		{
			list.selectedHeroTips[i] = Child(list.winHeroSelected.gameObject, "selectedHero" + i).AddComponent<UITips_HeroInfo>();
		}
		list.winRewardItem = ChildWindow<UIWindow>(list, "winRewardItem");
		list.tips_Item.transform.parent = list.winRewardItem.transform;
		foreach (string item in elnovik.xml._XmlSet.Instance.summonHero.listSummonCost.Keys)
		{
			Child(summon.winUseItem.gameObject, item).AddComponent<SummonItem>().materialID = item;
		}
	}

	/// <summary>
	/// The daily catch window (a prefab, and the hero window's catch tab): a mark for each catch of activityConfig.catchHero, done and
	/// not done.
	/// </summary>
	static UIHeroCallon HeroCallon(UIHeroCallon callon)
	{
		int catches = elnovik.xml._XmlSet.Instance.activityConfig.catchHero;
		callon.activeUi = new GameObject[catches];
		callon.disActiveUi = new GameObject[catches];
		for (int i = 0; i < catches; i++)
		{
			callon.activeUi[i] = WiredChild(callon.gameObject, "active" + i);
			callon.disActiveUi[i] = WiredChild(callon.gameObject, "disActive" + i);
		}
		return callon;
	}

	/// <summary>
	/// The first hero window: its choice window with two heroes to choose from.
	/// </summary>
	static void FirstHero(GameObject go)
	{
		UIHeroFirstWindow first = go.AddComponent<UIHeroFirstWindow>();
		first.winSelectHero = Part(go, go.name, "winSelectHero").AddComponent<UIWindow>();
		GameObject select = first.winSelectHero.gameObject;
		first.heroList = new UIHeroFirstElement[2];
		for (int i = 0; i < first.heroList.Length; i++)
		{
			first.heroList[i] = Part(select, select.name, "hero" + i).AddComponent<UIHeroFirstElement>();
		}
	}

	/// <summary>
	/// The hero's handbook page: its star row (a star for each star grade of the heroParam config), and in its combine window three
	/// slots, each a button sending ShowList with its index to the page, showing the fragment's icon, hero icon, count and name.
	/// </summary>
	static void HeroBook(GameObject go)
	{
		UIHeroBook book = go.AddComponent<UIHeroBook>();
		book.uiStarLevel.starsList = Children<UISprite>(book.uiStarLevel.gameObject, "star", elnovik.xml._XmlSet.Instance.heroParam.global.maxStarGrade);
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = WiredChild(book.winCombineStar.gameObject, "slot" + i);
			UIButtonMessageParam message = slot.AddComponent<UIButtonMessageParam>();
			message.target = go;
			message.functionName = "ShowList";
			message.paramInt = i;
			book.btns.Add(slot);
			book.icos.Add(WiredChild(slot, "ico").AddComponent<UISprite>());
			book.heroIcos.Add(WiredChild(slot, "heroIco").AddComponent<UISprite>());
			book.nums.Add(WiredChild(slot, "num").AddComponent<UILabel>());
			book.names.Add(WiredChild(slot, "name").AddComponent<UILabel>());
		}
	}

	/// <summary>
	/// The equipment window (no node selected yet): a node for each of the tree's items, and the info window's tutorial key, attribute and
	/// requirement lines.
	/// </summary>
	static void Equipment(GameObject go)
	{
		UIEquipWindow equip = go.AddComponent<UIEquipWindow>();
		Object.DestroyImmediate(equip.curSelectedNode.gameObject);
		equip.curSelectedNode = null;
		equip.uiEquipNodes = new UIEquipNode[elnovik.EquipTree.nodeNum];
		for (int i = 0; i < equip.uiEquipNodes.Length; i++)
		{
			equip.uiEquipNodes[i] = Part(go, go.name, "node" + i).AddComponent<UIEquipNode>();
		}
		UIEquipInfo info = equip.winEquipInfo;
		info.objTutor.tutorID = "equipUpgrade";
		info.labAttributes = new System.Collections.Generic.List<UILabel>();
		info.labUpAttrs = new System.Collections.Generic.List<UILabel>();
		info.labMaterials = new System.Collections.Generic.List<UILabel>();
		for (int i = 0; i < 3; i++)
		{
			info.labAttributes.Add(Part(info.gameObject, info.gameObject.name, "attribute" + i).AddComponent<UILabel>());
			info.labUpAttrs.Add(Part(info.uiUpAttr, info.uiUpAttr.name, "upAttribute" + i).AddComponent<UILabel>());
			info.labMaterials.Add(Part(info.rootRequre, info.rootRequre.name, "material" + i).AddComponent<UILabel>());
		}
	}

	/// <summary>
	/// The battle's UI scene with the dynamic panel root that the heroes' state HUDs go under, its reward window beside the result window (which opens it as it closes) with three stars and six
	/// heroes; the stage scenes of the stage table are added to
	/// it by their names.
	/// </summary>
	static void BattleUI()
	{
		Scene_Battle battle = SceneRoot<Scene_Battle>();
		Child(battle.gameObject, "dynamicRoot").AddComponent<UIPanelRoot>().isDynamicRoot = true;
		BattleUI ui = battle.btUI;
		UIBattleRewardWindow reward = ui.winResult.winReward;
		reward.transform.parent = ui.transform;
		reward.stars = Children<UIRewardStar>(reward.gameObject, "star", 3);
		reward.infoHero = Children<UIHeroRewardInfo>(reward.gameObject, "infoHero", 6);
		foreach (Stage stage in _ExcelSet.Instance.stage.Items.Values)
		{
			if (!string.IsNullOrEmpty(stage.unityScene))
			{
				Application.RegisterScene(stage.unityScene, StageScene);
			}
		}
	}

	/// <summary>
	/// The marks of a stage that the battle finds by name: the wobble and melee frames (with each side's six group frames), three cameras
	/// and six places for each side's groups and rushes.
	/// </summary>
	static void StageScene()
	{
		GameObject stage = new GameObject("Stage");
		Child(stage, "bc_wobble");
		GameObject frame = Child(stage, "bc_meleeFrame");
		Child(stage, "bc_camChallenge").AddComponent<Camera>();
		Child(stage, "bc_camMeleeA").AddComponent<Camera>();
		Child(stage, "bc_camMeleeB").AddComponent<Camera>();
		for (int i = 0; i < 6; i++)
		{
			Child(stage, "bc_groupA" + i);
			Child(stage, "bc_groupB" + i);
			Child(stage, "bc_rushA" + i);
			Child(stage, "bc_rushB" + i);
			Child(frame, "C_fanggeA" + i);
			Child(frame, "C_fanggeB" + i);
		}
	}

	/// <summary>
	/// Six places for the player's heroes and six for the opponent's, the camera's tween, the opponent's hero row template, and the
	/// avoid-war window (a window of its own) with a button for each of its two tokens.
	/// </summary>
	static void WarSelect()
	{
		Scene_WarSelect war = SceneRoot<Scene_WarSelect>();
		war.heroPos_Self = new GameObject[6];
		war.heroPos_Opponent = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			war.heroPos_Self[i] = Child(war.gameObject, "heroPos_Self" + i);
			war.heroPos_Opponent[i] = Child(war.gameObject, "heroPos_Opponent" + i);
		}
		war.twCam = Child(war.gameObject, "camWar").AddComponent<TweenPosition>();
		war.winRandomWar.troopHeroPrefab.AddComponent<UIRandomWar_HeroInfo>();
		war.winRandomWar.troopHeroPrefab.SetActive(false);
		UIAvoidWarWindow avoid = Replace<UIAvoidWarWindow>(war.winRandomWar.winAvoidWar);
		war.winRandomWar.winAvoidWar = avoid;
		avoid.btAvoidWar = new UIButton[2];
		for (int i = 0; i < avoid.btAvoidWar.Length; i++)
		{
			avoid.btAvoidWar[i] = Child(avoid.gameObject, "btAvoidWar" + i).AddComponent<UIButton>();
			UIButtonMessageParam message = avoid.btAvoidWar[i].gameObject.AddComponent<UIButtonMessageParam>();
			message.target = avoid.gameObject;
			message.functionName = "OnClick_UseAvoidWar";
			message.paramString = i == 0 ? "Item_NoWarToken_Lv02" : "Item_NoWarToken_Lv03";
		}
	}

	/// <summary>
	/// The practice scene's main window (its start button) and challenge window, whose buttons show by the last fight: after a win the
	/// next fight's, else start, retry and reset; give up beside them. The finish of the road stands beside the challenge window, which is
	/// closed when the finish opens.
	/// </summary>
	static void HeroPractice()
	{
		Scene_HeroPractice practice = SceneRoot<Scene_HeroPractice>();
		practice.gameObject.AddComponent<CameraInPlace>();
		practice.winHeroPracticeMain = Replace<UIHeroPracticeMain>(practice.winHeroPracticeMain);
		Child(practice.winHeroPracticeMain.gameObject, "btStart").AddComponent<UIButton>();
		UIMutexGameObject buttons = practice.winHeroChallenge.uiMutexObj;
		buttons.group1 = new[] { Child(buttons.gameObject, "btNext") };
		buttons.group2 = new[] { Child(buttons.gameObject, "btStart"), Child(buttons.gameObject, "btRetry"), Child(buttons.gameObject, "btReset") };
		Child(practice.winHeroChallenge.gameObject, "btGiveup").AddComponent<UIButton>();
		practice.winHeroChallenge.uiFinish.transform.parent = practice.transform;
	}

	/// <summary>
	/// The arena window's templates: a hero of the main page and a row of the ranking list.
	/// </summary>
	static void HeroFightWindow(GameObject win)
	{
		UIPVPWindow pvp = win.AddComponent<UIPVPWindow>();
		pvp.pvpMainWindow.uiHeroList.AddComponent<UIHeroList>();
		pvp.pvpMainWindow.uiHeroList.SetActive(false);
		pvp.pvpListWindow.itemPrefab.AddComponent<uiFightHeroElement>();
		pvp.pvpListWindow.itemPrefab.SetActive(false);
	}

	/// <summary>
	/// The storage's delete confirmation: a panel of its own, hidden until a delete asks for it.
	/// </summary>
	static void StorageWindow(GameObject win)
	{
		UIStoreageWindow storage = win.GetComponent<UIStoreageWindow>();
		storage.confirmPanel = Child(win, "confirmPanel").AddComponent<UIPanel>();
		storage.confirmPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// The store's tabs, one for each tag the store lists (1 and 2): each sends ChangeStoreType with its tag.
	/// </summary>
	static void StoreWindow(GameObject win)
	{
		for (int tag = 1; tag <= 2; tag++)
		{
			UIButtonMessageParam tab = Child(win, "tab_" + tag).AddComponent<UIButtonMessageParam>();
			tab.functionName = "ChangeStoreType";
			tab.paramInt = tag;
		}
	}

	/// <summary>
	/// The mail window: a radio tab for each of the system, friend and battle types (tab_system, ...), each with its own page
	/// (page_system, ...) whose row template (elementPrefab, hidden) is that type's mail row.
	/// </summary>
	static void MailWindow(GameObject win)
	{
		win.AddComponent<UIMailWindow>();
		foreach (elnovik.Mail.Type type in new[] { elnovik.Mail.Type.system, elnovik.Mail.Type.friend, elnovik.Mail.Type.battle })
		{
			GameObject page = Part(win, "UIXLOAD/winMail", "page_" + type);
			UIMailPage mailPage = page.AddComponent<UIMailPage>();
			if (type == elnovik.Mail.Type.system)
				mailPage.elementPrefab.AddComponent<UIMailElementSystem>();
			else if (type == elnovik.Mail.Type.friend)
				mailPage.elementPrefab.AddComponent<UIMailElementFriend>();
			else
				mailPage.elementPrefab.AddComponent<UIMailElementBattle>();
			mailPage.elementPrefab.SetActive(false);
			page.SetActive(false);
			GameObject tab = Part(win, "UIXLOAD/winMail", "tab_" + type);
			UICheckbox checkbox = tab.AddComponent<UICheckbox>();
			checkbox.radioButtonRoot = win.transform;
			checkbox.eventReceiver = tab;
			UIMailGroupElement group = tab.AddComponent<UIMailGroupElement>();
			group.mailType = type;
			group.page = mailPage;
			Object.DestroyImmediate(tab.transform.Find("page").gameObject);
		}
	}

	/// <summary>
	/// The chat window with its buttons, each sending its OnClick_ function to the window: btnSend, btnWorld, btnWhisper, btnClose.
	/// </summary>
	static void ChitChatWindow(GameObject win)
	{
		win.AddComponent<UIChitChatWindow>();
		foreach (string name in new[] { "Send", "World", "Whisper", "Close" })
		{
			GameObject button = Part(win, "UIXLOAD/winChitChat", "btn" + name);
			button.AddComponent<UIButton>();
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = win;
			message.functionName = "OnClick_" + name;
		}
	}

	/// <summary>
	/// The ranking window's board checkboxes are one radio group.
	/// </summary>
	static void RankingListWindow(GameObject win)
	{
		UIRankingListWindow window = win.AddComponent<UIRankingListWindow>();
		foreach (UICheckbox checkbox in new[] { window.chkMoney, window.chkFood, window.chkCompetition, window.chkComposite, window.chkFighting })
		{
			checkbox.radioButtonRoot = win.transform;
		}
	}

	/// <summary>
	/// The VIP window's three level tabs are one radio group.
	/// </summary>
	static void VipWindow(GameObject win)
	{
		UIVipWindow vip = win.GetComponent<UIVipWindow>();
		foreach (UICheckbox tab in new[] { vip.chkVip_01, vip.chkVip_02, vip.chkVip_03 })
		{
			tab.radioButtonRoot = win.transform;
		}
	}

	/// <summary>
	/// The merchant is a button that opens the trade window (MerchantButton finds the manor's).
	/// </summary>
	static void Merchant(GameObject merchant)
	{
		ButtonEvent button = merchant.AddComponent<ButtonEvent>();
		button.eventName = ButtonEvent.EventOnClick.openWindow;
		Object.DestroyImmediate(button.targetWindow.gameObject);
		merchant.AddComponent<MerchantButton>();
	}

	/// <summary>
	/// The notice window's element: its checkbox reports to the element.
	/// </summary>
	static void NoticeWindow(GameObject go)
	{
		UINoticeLeftElment element = go.AddComponent<UINoticeWindow>().prebNotice.AddComponent<UINoticeLeftElment>();
		element.uiCheck.eventReceiver = element.gameObject;
	}

	/// <summary>
	/// A part of a missing prefab: a placeholder child, outside the scene as the prefab is.
	/// </summary>
	static GameObject Part(GameObject prefab, string path, string name)
	{
		GameObject part = (GameObject)Resources.Load(path + "/" + name);
		part.transform.parent = prefab.transform;
		return part;
	}

	/// <summary>
	/// The city hall's tabs (info with its levy choice and rank-up notice, affairs, research) are windows of their own, made before
	/// the window's script so that no tab is wired to the city hall window itself; their checkboxes are one radio group. The affair
	/// info shows the three slots of the day's affairs.
	/// </summary>
	static void CenterWindow(GameObject prefab)
	{
		Part(prefab, "UI/Main/winCenter", "winCenterInfo").AddComponent<UICenterInfo>();
		GameObject affairs = Part(prefab, "UI/Main/winCenter", "winCenterAffairs");
		UIAffairInfo info = Part(affairs, "UI/Main/winCenter/winCenterAffairs", "winAffairInfo").AddComponent<UIAffairInfo>();
		info.affairs = new UILabel[3];
		for (int i = 0; i < info.affairs.Length; i++)
		{
			info.affairs[i] = Part(info.gameObject, "UI/Main/winCenter/winCenterAffairs/winAffairInfo", "affair" + i).AddComponent<UILabel>();
		}
		affairs.AddComponent<UICenterAffair>();
		Part(prefab, "UI/Main/winCenter", "winCenterResearch").AddComponent<UICenterResearch>();
		UICenterWindow center = prefab.AddComponent<UICenterWindow>();
		foreach (UICheckbox tab in new[] { center.chkCenterInfo, center.chkCenterAffairs, center.chkCenterResearch })
		{
			tab.radioButtonRoot = prefab.transform;
		}
	}

	/// <summary>
	/// The lord's profile tab (with its prestige level-up window and the prestige level it stops at) and soldier research tab, made
	/// before the window's script; the tabs' checkboxes are one radio group.
	/// </summary>
	static void LordWindow(GameObject prefab)
	{
		Part(prefab, "UI/Main/winLord", "winLordInfo").AddComponent<UILordInfo>().limitLv = 2;
		Part(prefab, "UI/Main/winLord", "winLordReserch").AddComponent("UILoadResearch");
		UILordMainWindow lord = prefab.AddComponent<UILordMainWindow>();
		foreach (UICheckbox tab in new[] { lord.uiChkInfo, lord.uiChkSkill, lord.uiChkReserch })
		{
			tab.radioButtonRoot = prefab.transform;
		}
	}

	/// <summary>
	/// One choice (a button) for each camp, made before the window's script.
	/// </summary>
	static void CampWindow(GameObject prefab)
	{
		foreach (elnovik.Account.CampKey camp in new[] { elnovik.Account.CampKey.Wei, elnovik.Account.CampKey.Shu, elnovik.Account.CampKey.Wu })
		{
			UICampSelect choice = Part(prefab, "UIXLOAD/winCamp", camp.ToString()).AddComponent<UICampSelect>();
			choice.Camp = camp;
			choice.gameObject.AddComponent<UIButton>();
		}
		prefab.AddComponent<UICampWindow>().focusWindow = true;
	}

	static void Domain()
	{
		new GameObject("domain_FrameWindow").AddComponent<UIDomainFrame>();
	}

	/// <summary>
	/// The events window's prefab: its tabs are one radio group. The first-charge tab's window shows two gift items and holds
	/// the buttons that open the top-up and level reward windows; the top-up hero's two choose buttons send ChooseHero with the
	/// hero's index; the treasure hunt has its three views and shows three required items; the luck star shows three login
	/// conditions and twelve slots on its wheel; the invite code page shows the rewards of positions 1 and 2.
	/// </summary>
	static void ActiveWindow(GameObject prefab)
	{
		UIActive_FirstCharge first = Part(prefab, "UIXLOAD/winActive", "winFirstCharge").AddComponent<UIActive_FirstCharge>();
		first.uiItemTips = new[] { Part(first.gameObject, "UIXLOAD/winActive", "tip1").AddComponent<UITips_ItemInfo>(),
			Part(first.gameObject, "UIXLOAD/winActive", "tip2").AddComponent<UITips_ItemInfo>() };
		OpenButton(first.gameObject, "btnChargeGo", Part(prefab, "UIXLOAD/winActive", "winChargeGo").AddComponent<UIActive_ChargeGo>());
		OpenButton(first.gameObject, "btnLevelGo", Part(prefab, "UIXLOAD/winActive", "winLevelGo").AddComponent<UIActive_LevelGo>());
		UIActiveteMain main = prefab.GetComponent<UIActiveteMain>();
		UIActive_GiveHero give = main.winGiveHero;
		foreach (UIButton choose in new[] { give.btnChoose1, give.btnChoose2 })
		{
			UIButtonMessageParam message = choose.gameObject.AddComponent<UIButtonMessageParam>();
			message.target = give.gameObject;
			message.functionName = "ChooseHero";
			message.paramInt = choose == give.btnChoose1 ? 0 : 1;
		}
		UIActive_LuckStar star = main.winLuckStar;
		star.ContinueLoginConditionPlayNum = new System.Collections.Generic.List<UILabel>();
		for (int i = 1; i <= 3; i++)
		{
			star.ContinueLoginConditionPlayNum.Add(Part(star.gameObject, "UIXLOAD/winActive", "condition" + i).AddComponent<UILabel>());
		}
		star.lsitPanElement = new System.Collections.Generic.List<UIActive_LuckStar_PanElement>();
		for (int i = 1; i <= 12; i++)
		{
			star.lsitPanElement.Add(Part(star.gameObject, "UIXLOAD/winActive", "slot" + i).AddComponent<UIActive_LuckStar_PanElement>());
		}
		star.Pan.gameObject.AddComponent<PanRotateClip>();
		UIActive_InviteCode invite = main.winInviteCode;
		invite.listRewardElement = new System.Collections.Generic.List<UIActive_InviteCode_RewardElement>();
		for (int i = 1; i <= 2; i++)
		{
			UIActive_InviteCode_RewardElement reward = Part(invite.gameObject, "UIXLOAD/winActive", "reward" + i).AddComponent<UIActive_InviteCode_RewardElement>();
			reward.Position = i;
			invite.listRewardElement.Add(reward);
		}
		UIActive_TreasureHunt hunt = main.winTreasureHunt;
		hunt.win_NoStart = Part(hunt.gameObject, "UIXLOAD/winActive", "win_NoStart").AddComponent<UIWindow>();
		hunt.win_Start = Part(hunt.gameObject, "UIXLOAD/winActive", "win_Start").AddComponent<UIWindow>();
		hunt.win_End = Part(hunt.gameObject, "UIXLOAD/winActive", "win_End").AddComponent<UIWindow>();
		hunt.requiredItems = new System.Collections.Generic.List<UITips_ItemInfo>();
		for (int i = 1; i <= 3; i++)
		{
			hunt.requiredItems.Add(Part(hunt.gameObject, "UIXLOAD/winActive", "requiredItem" + i).AddComponent<UITips_ItemInfo>());
		}
		foreach (UICheckbox tab in new[] { main.chkSingIn, main.chkTreasureHunt, main.chkFirstCharge, main.chkGiveHero, main.chkAction,
			main.chkActivationKey, main.chkMoreDeposit, main.chkLuckStar, main.chkInviteCode })
		{
			tab.radioButtonRoot = prefab.transform;
		}
	}

	// A button of a prefab that opens the window.
	static void OpenButton(GameObject parent, string name, UIWindow window)
	{
		ButtonEvent button = Part(parent, "UIXLOAD/winActive", name).AddComponent<ButtonEvent>();
		button.eventName = ButtonEvent.EventOnClick.openWindow;
		button.targetWindow = window;
	}

	/// <summary>
	/// A part of a prefab: a placeholder outside the scene as the prefab is, whose fields the placeholder rule fills.
	/// </summary>
	static GameObject WiredChild(GameObject parent, string name)
	{
		GameObject go = (GameObject)Resources.Load("prefab/" + Host.PathOf(parent.transform) + "/" + name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Count children named name0, name1, ... each with a T, as a prefab lists its widgets.
	/// </summary>
	static T[] Children<T>(GameObject parent, string name, int count) where T : Component
	{
		T[] children = new T[count];
		for (int i = 0; i < count; i++)
		{
			children[i] = WiredChild(parent, name + i).AddComponent<T>();
		}
		return children;
	}

	/// <summary>
	/// The campaign's scene: Scene_Level on its UI root; the group window shows three stars and five stages a line, each with three stars and
	/// no items;
	/// the level's main window and the group reward window take the focus, so that going back from the reward opens the main window again.
	/// </summary>
	static void LevelScene()
	{
		Scene_Level level = SceneRoot<Scene_Level>();
		UILevelElement element = level.winLevelGp.levelPrefab.AddComponent<UILevelElement>();
		element.stars = Children<UISprite>(element.gameObject, "star", 3);
		element.items = new UIMessageWindow[0];
		level.winLevelGp.stars = Children<UIStar>(level.winLevelGp.gameObject, "star", 3);
		level.winLevelGp.levelGrid.maxPerLine = 5;
		// The group the windows and the stages show is the one the player picks, not a part of theirs.
		Object.Destroy(level.winLevelGp.uiGroupElment.gameObject);
		Object.Destroy(level.winGrpReward.uiGroupElment.gameObject);
		Object.Destroy(element.gpElment.gameObject);
		level.winLevelMain.focusWindow = true;
		level.winGrpReward.focusWindow = true;
	}

	/// <summary>
	/// The military windows' prefabs: the mission window closes with a tween (close group 1), so its mission stays set until it has
	/// closed; the mission chat takes the focus, so that going back from it opens the main window again.
	/// </summary>
	static void MilitaryPrefabs()
	{
		Resources.RegisterPrefab("UIXLOAD/winMission", go =>
		{
			go.AddComponent<UIMissionWindow>().closeTweenGroup = 1;
			TweenScale close = go.AddComponent<TweenScale>();
			close.tweenGroup = 1;
			close.duration = 0.3f;
			close.enabled = false;
		});
		// The chat holds the focus while it talks; its close tween keeps it alive until its end event has run.
		Resources.RegisterPrefab("UIXLOAD/winMissionChat", go =>
		{
			UIMissionChat chat = go.AddComponent<UIMissionChat>();
			chat.focusWindow = true;
			chat.closeTweenGroup = 1;
			TweenScale close = go.AddComponent<TweenScale>();
			close.tweenGroup = 1;
			close.duration = 0.2f;
			close.enabled = false;
		});
		Resources.RegisterPrefab("Level/Level_0", go =>
		{
			for (int i = 1; i <= 2; i++)
			{
				LevelGroupElment group = WiredChild(go, "group" + i).AddComponent<LevelGroupElment>();
				group.GroupID = "Group_Lv0_" + i;
				group.groupState.stars = Children<UISprite>(group.groupState.gameObject, "star", 3);
			}
		});
		// A battle hero's shadow carries its stake marker, an icon on each side.
		Resources.RegisterPrefab("Addons/BlobShadow", go =>
		{
			HeroStakePrompt prompt = go.AddComponent<HeroStakePrompt>();
			prompt.objLeft.AddComponent<UISprite>();
			prompt.objRight.AddComponent<UISprite>();
		});
		Resources.RegisterPrefab("UIXLOAD/garrisonRoot", go =>
		{
			UIGarrisonRoot root = go.AddComponent<UIGarrisonRoot>();
			root.prefabItem.AddComponent<UIGarrisonHeroListItem>();
			UIGarrisonWindow garrison = root.garrisonWindow;
			garrison.heroGroups = new System.Collections.Generic.List<GarrisonHeroGroup>(Children<GarrisonHeroGroup>(garrison.gameObject, "heroGroup", 6));
			garrison.enemyHeros = Children<UIGarrisonEnemyHero>(garrison.gameObject, "enemyHero", 6);
			garrison.challengeWindow.uiHeros = Children<UIGarrisonChallengeElement>(garrison.challengeWindow.gameObject, "hero", 1);
			garrison.challengeWindow.uiEnemys = Children<UIGarrisonChallengeElement>(garrison.challengeWindow.gameObject, "enemy", 1);
			// The OK button sends OnClick_OK to the garrison window, then closes the whole garrison.
			UIButtonMessage ok = garrison.buttonSubmit.gameObject.AddComponent<UIButtonMessage>();
			ok.target = garrison.gameObject;
			ok.functionName = "OnClick_OK";
			UIButtonMessage close = garrison.buttonSubmit.gameObject.AddComponent<UIButtonMessage>();
			close.target = go;
			close.functionName = "Close";
			TweenScale pulse = garrison.labSoldier.gameObject.AddComponent<TweenScale>();
			pulse.tweenGroup = 2;
			pulse.enabled = false;
			garrison.labAction.transform.parent = WiredChild(garrison.gameObject, "rowAction").transform;
			garrison.labToken.transform.parent = WiredChild(garrison.gameObject, "rowToken").transform;
			garrison.meleeWindow.relation = new System.Collections.Generic.List<GarrisonRelation>();
			for (int i = 0; i < 6; i++)
			{
				garrison.heroGroups[i].index = i;
				garrison.meleeWindow.relation.Add(new GarrisonRelation { A = garrison.heroGroups[i], B = garrison.enemyHeros[i] });
			}
		});
	}
}

/// <summary>
/// Stands in for the merchant prefab's wiring: its button opens the trade window of the manor it stands in.
/// </summary>
public class MerchantButton : MonoBehaviour
{
	void Awake()
	{
		GetComponent<ButtonEvent>().targetWindow = ((Scene_Main)SceneBase.instance).winTrade;
	}
}

/// <summary>
/// Stands in for the camera animation of the HeroPlatform, HeroTrain and HeroPractice scenes: once the scene has started, the animation's
/// end event OnCameraInPlace goes to the scene controller.
/// </summary>
public class CameraInPlace : MonoBehaviour
{
	void Update()
	{
		enabled = false;
		SendMessage("OnCameraInPlace", SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Stands in for the luck star wheel's turning clips: once the wheel is told where to stop (SlotMachineEnd) and has turned, the
/// selection clip's events name each slot it passes, RotatePoint(1) to RotatePoint(12).
/// </summary>
public class PanRotateClip : MonoBehaviour
{
	void OnEnable()
	{
		Client.instance.response[elnovik.OperationCode.S2C.SlotMachineEnd].Event += Turn;
	}

	void OnDisable()
	{
		Client.instance.response[elnovik.OperationCode.S2C.SlotMachineEnd].Event -= Turn;
	}

	void Turn(System.Collections.Generic.Dictionary<byte, object> parameters)
	{
		StartCoroutine(Turning());
	}

	System.Collections.IEnumerator Turning()
	{
		yield return new WaitForSeconds(2f);
		for (int i = 1; i <= 12; i++)
		{
			SendMessage("RotatePoint", i);
		}
	}
}

/// <summary>
/// Stands in for an item of the summon window's item list in the missing prefab: a click picks that summon item.
/// </summary>
public class SummonItem : MonoBehaviour
{
	public string materialID;

	void OnClick()
	{
		SendMessageUpwards("OnMaterialSelected", materialID);
	}
}
