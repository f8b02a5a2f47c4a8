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
		Application.RegisterScene("RoleSelect", () => SceneRoot<Scene_RoleSelect>());
		Application.RegisterScene("Newbie", () => SceneRoot<Scene_Newbie>());
		Application.RegisterScene("Main", MainScene);
		Application.RegisterScene("Level", () => SceneRoot<Scene_Level>());
		Application.RegisterScene("BattleUI", BattleUI);
		Application.RegisterScene("WarSelect", WarSelect);
		Application.RegisterScene("HeroPractice", () => SceneRoot<Scene_HeroPractice>().gameObject.AddComponent<CameraInPlace>());
		Application.RegisterScene("PVP", () => SceneRoot<Scene_PVP>());
		Application.RegisterScene("Domain", Domain);
		Application.RegisterScene("HeroPlatform", HeroPlatform);
		Application.RegisterScene("HeroTrain", () => SceneRoot<Scene_HeroTrain>().gameObject.AddComponent<CameraInPlace>());
		Resources.RegisterPrefab("UIXLOAD/winHeroCallon", HeroCallon);
		Resources.RegisterPrefab("UIXLOAD/winFirstHero", FirstHero);
		Resources.RegisterPrefab("UI/Main/winEquip", Equipment);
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
	/// The persistent managers on one root named "Client" (the object the platform answers), kept across scene loads by the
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
	/// Scene_Main on "UI Root (2D)" with the dynamic panel root that building HUDs go under; the building plots "0", "1", ...; the main camera.
	/// The main window is the focus that the HUD's buttons open their windows from.
	/// </summary>
	static void MainScene()
	{
		Scene_Main main = SceneRoot<Scene_Main>();
		main.winMain.focusWindow = true;
		HeroWindows(main);
		Child(main.gameObject, "dynamicRoot").AddComponent<UIPanelRoot>().isDynamicRoot = true;
		GameObject positions = new GameObject("buildingPosisions");
		for (int i = 0; i < BuildingPositions; i++)
		{
			Child(positions, i.ToString());
		}
		new GameObject("Main Camera").AddComponent<Camera>();
	}

	/// <summary>
	/// The manor's hero windows: the hero window (list, handbook and catch tabs, a radio group) opening the scene's hero main window;
	/// the hero main window's tabs (a radio group), its info window's child windows and star row, its skill slots and book element;
	/// and the cost window that confirms a skill's cost.
	/// </summary>
	static void HeroWindows(Scene_Main main)
	{
		UIHeroWindow heroWindow = Replace<UIHeroWindow>(main.winHeroList);
		main.winHeroList = heroWindow;
		heroWindow.winHeroBook = Replace<UIHeroCallWindow>(heroWindow.winHeroBook);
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
		Child(main.gameObject, "winCost").AddComponent<UICostWindow>();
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
	/// A part of a missing prefab: a blank placeholder (outside the scene, wired like the prefab) under it.
	/// </summary>
	static GameObject PrefabChild(GameObject prefab, string name)
	{
		GameObject child = (GameObject)Resources.Load(prefab.name + "/" + name);
		child.transform.parent = prefab.transform;
		return child;
	}

	/// <summary>
	/// The daily catch window: a mark for each catch of activityConfig.catchHero, done and not done.
	/// </summary>
	static void HeroCallon(GameObject go)
	{
		UIHeroCallon callon = go.AddComponent<UIHeroCallon>();
		int catches = elnovik.xml._XmlSet.Instance.activityConfig.catchHero;
		callon.activeUi = new GameObject[catches];
		callon.disActiveUi = new GameObject[catches];
		for (int i = 0; i < catches; i++)
		{
			callon.activeUi[i] = PrefabChild(go, "active" + i);
			callon.disActiveUi[i] = PrefabChild(go, "disActive" + i);
		}
	}

	/// <summary>
	/// The first hero window: its choice window with two heroes to choose from.
	/// </summary>
	static void FirstHero(GameObject go)
	{
		UIHeroFirstWindow first = go.AddComponent<UIHeroFirstWindow>();
		first.winSelectHero = PrefabChild(go, "winSelectHero").AddComponent<UIWindow>();
		first.heroList = new UIHeroFirstElement[2];
		for (int i = 0; i < first.heroList.Length; i++)
		{
			first.heroList[i] = PrefabChild(first.winSelectHero.gameObject, "hero" + i).AddComponent<UIHeroFirstElement>();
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
			equip.uiEquipNodes[i] = PrefabChild(go, "node" + i).AddComponent<UIEquipNode>();
		}
		UIEquipInfo info = equip.winEquipInfo;
		info.objTutor.tutorID = "equipUpgrade";
		info.labAttributes = new System.Collections.Generic.List<UILabel>();
		info.labUpAttrs = new System.Collections.Generic.List<UILabel>();
		info.labMaterials = new System.Collections.Generic.List<UILabel>();
		for (int i = 0; i < 3; i++)
		{
			info.labAttributes.Add(PrefabChild(info.gameObject, "attribute" + i).AddComponent<UILabel>());
			info.labUpAttrs.Add(PrefabChild(info.uiUpAttr, "upAttribute" + i).AddComponent<UILabel>());
			info.labMaterials.Add(PrefabChild(info.rootRequre, "material" + i).AddComponent<UILabel>());
		}
	}

	/// <summary>
	/// The battle's UI scene; the stage scenes of the stage table are added to it by their names.
	/// </summary>
	static void BattleUI()
	{
		SceneRoot<Scene_Battle>();
		foreach (Stage stage in _ExcelSet.Instance.stage.Items.Values)
		{
			if (!string.IsNullOrEmpty(stage.unityScene))
			{
				Application.RegisterScene(stage.unityScene, StageScene);
			}
		}
	}

	/// <summary>
	/// The marks of a stage that the battle finds by name: the wobble and melee frames, three cameras and six places for each side's
	/// groups and rushes.
	/// </summary>
	static void StageScene()
	{
		GameObject stage = new GameObject("Stage");
		Child(stage, "bc_wobble");
		Child(stage, "bc_meleeFrame");
		Child(stage, "bc_camChallenge").AddComponent<Camera>();
		Child(stage, "bc_camMeleeA").AddComponent<Camera>();
		Child(stage, "bc_camMeleeB").AddComponent<Camera>();
		for (int i = 0; i < 6; i++)
		{
			Child(stage, "bc_groupA" + i);
			Child(stage, "bc_groupB" + i);
			Child(stage, "bc_rushA" + i);
			Child(stage, "bc_rushB" + i);
		}
	}

	/// <summary>
	/// Six places for the player's heroes and six for the opponent's.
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
	}

	static void Domain()
	{
		new GameObject("domain_FrameWindow").AddComponent<UIDomainFrame>();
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
