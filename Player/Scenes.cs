// The start (the host's part of Unity): a builder for each scene the client loads. Engine scenes are not written: each builder makes only the
// objects, names and components the code looks for; the engine stand-in's placeholder rule fills their serialised fields, and a builder sets only
// the fields that rule cannot (a subclass, an array, a flag, a wired target).
using UnityEngine;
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
		Application.RegisterScene("Level", LevelScene);
		Application.RegisterScene("BattleUI", BattleUI);
		Application.RegisterScene("WarSelect", WarSelect);
		Application.RegisterScene("HeroPractice", () => SceneRoot<Scene_HeroPractice>().gameObject.AddComponent<CameraInPlace>());
		Application.RegisterScene("PVP", () => SceneRoot<Scene_PVP>());
		Application.RegisterScene("Domain", Domain);
		Application.RegisterScene("HeroPlatform", () => SceneRoot<Scene_HeroPlatform>().gameObject.AddComponent<CameraInPlace>());
		Application.RegisterScene("HeroTrain", () => SceneRoot<Scene_HeroTrain>().gameObject.AddComponent<CameraInPlace>());
		MilitaryPrefabs();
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
		Child(main.gameObject, "dynamicRoot").AddComponent<UIPanelRoot>().isDynamicRoot = true;
		GameObject positions = new GameObject("buildingPosisions");
		for (int i = 0; i < BuildingPositions; i++)
		{
			Child(positions, i.ToString());
		}
		new GameObject("Main Camera").AddComponent<Camera>();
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
		Resources.RegisterPrefab("UIXLOAD/winMissionChat", go => go.AddComponent<UIMissionChat>().focusWindow = true);
		Resources.RegisterPrefab("Level/Level_0", go =>
		{
			for (int i = 1; i <= 2; i++)
			{
				LevelGroupElment group = WiredChild(go, "group" + i).AddComponent<LevelGroupElment>();
				group.GroupID = "Group_Lv0_" + i;
				group.groupState.stars = Children<UISprite>(group.groupState.gameObject, "star", 3);
			}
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
