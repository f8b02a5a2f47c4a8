using UnityEngine;
using System.Collections.Generic;
using belratia.client;
using System.Linq;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using cslib;

/// <summary>
/// Summon flow: Ready, then Summon while the bar fills, then Finish once the request is sent.
/// Account events then show the result.
/// </summary>
public class UISummonHero : UIWindow {
	public enum SummonState {
		Ready,
		Summon,
		Finish
	}

	public ShakeListener skListener;
	public UILabel lab_luck;
	public UIWindow winUseItem; 
	public UIWindow winSummon;
	public UIWindow winCoolDown;
	public UIHeroTips winHeroTips;
	public UISlider pbSummon;
	public UILabel labCoolDown;
	public UIButton btSpeedUp;
	public UILabel labDepositCost;
	public string selectedMaterialID;
	public UIWindow winDelHero;
	public UIWindow winHeroMax;
	public UILabel labHeroMax; 
	public UILabel labLuck;
	public GameObject fxRoot_heroPlatform;
	public GameObject heroRoot_heroPlatform;
	public Scene_Main sceneRoot;
	private SummonState _curState;
	private int _luck;
	private float _uiSummonCD;
	private ClientBuilding talentMarket;
	private ClientAccount account;
	private GameObject _objHero;
	private bool _rmbSummonAble;
	private GameObject _fxSummom;

	ClientAccount self { get { return AccountSet.Instance.self;} }

	/// <summary>
	/// Only heroes added to the account subscribed in OnOpen count.
	/// </summary>
	void OnAccountHeroChanged(elnovik.Account _account, elnovik.Hero hero, bool add) {
		if(!add) return;
		if(account != _account) return;
		OnSummonComplete(hero as ClientHero);
	}

	/// <summary>
	/// Only materials whose id is also a hero id matter. Unchanged counts are ignored.
	/// </summary>
	void OnMaterialChanged(ClientAccount account, string materialID, int oldNum, int newNum) {
		if(!_ExcelSet.Instance.hero.Items.ContainsKey(materialID)) return;
		if(oldNum == newNum) return;
		var mes = string.Format(UITextLib.Text("uiRepeatHeroText"), ClientHero.GetHeroName(materialID));
		UIMessage.instance.SendMes(mes, 5f);
		// Key 0 holds the material id and key 1 the amount gained, so going from 3 to 5 sends 2.
		Dictionary<byte, object> pars = new Dictionary<byte, object>();
		pars.Add(0, materialID);
		pars.Add(1, newNum - oldNum);
		UIMessage.instance.ShowMaterialBox(pars);
		CloseChildWindow(winSummon);
		OpenChildWindow(winUseItem);
	}

	void OnSummonComplete(ClientHero hero)
	{
		CloseAllChildWindow();
		FxLibrary.AddFx(heroRoot_heroPlatform, "fxSummonComplete");
		// Destroyed objects compare equal to null in Unity, so StartSummon creates a fresh effect
		// next time.
		if(_fxSummom != null) GameObject.Destroy(_fxSummom);
		SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxProgressEnd"));
		Debug.Log(heroRoot_heroPlatform.transform.position);
		hero.CreateInstance(heroRoot_heroPlatform.transform.position);
		// "win" plays once, then "idle" is queued after it.
		hero.gameObject.animation.Play("win");
		hero.gameObject.animation.PlayQueued("idle");
		_objHero = hero.gameObject;
		winHeroTips.thisHero = hero;
		OpenChildWindow(winHeroTips);
		UIMessage.instance.ShowGesturePrompt(UIMessage.GesturePrompt.Shake_Again);
		// A shake can now start another summon through OnShakeInput.
		skListener.StartListen(OnShakeInput);
	}

	/// <summary>
	/// Each subscription here is removed in OnClose. The account is stored so the same instance
	/// gets unsubscribed.
	/// </summary>
	protected override void OnOpen() {
		account = AccountSet.Instance.current;
		account.materialEvent += OnMaterialChanged;
		account.heroChangedEvent += OnAccountHeroChanged;
		account.attributes.changedEvent += OnBuyHeroLimitChanged;
		sceneRoot.SwitchHeroPlatForm(true);
		talentMarket = account.FindBuilding(elnovik.Building.Type.talentMarket) as ClientBuilding;
	}

	/// <summary>
	/// Back to the start screen: drops the shown hero, then shows either the hero limit or the item
	/// choice.
	/// </summary>
	public override void RefreshInfo() {
		CloseAllChildWindow();
		UIMessage.instance.ShowGesturePrompt(UIMessage.GesturePrompt.None);
		if(_objHero != null)
			GameObject.Destroy(_objHero);
		int heroLimit = account.HeroNumLimit;
		// Summoning is blocked at or above the limit, so a limit of 20 with 20 heroes stops here.
		if (heroLimit <= account.heroNum) {
			labHeroMax.text = string.Format (UITextLib.Text ("uiMaxHeroText"), heroLimit);
			OpenChildWindow (winHeroMax);
		} else {
			OpenChildWindow (winUseItem);
			// Cleared so a new item must be chosen.
			selectedMaterialID = null;
		}
	}

		private void RefreshLuckInfo ()
		{
				labLuck.text = string.Format (UITextLib.Text ("ui_LuckPrompt"), account.luck);
		}


	/// <summary>
	/// The bar fills at 0.5 per second. From 0.05 it reaches 1 in about 1.9 s. Sending then moves
	/// the state to Finish, so the request goes out once.
	/// </summary>
	protected override void UpdateInfo() {
		if(_curState == SummonState.Ready || _curState == SummonState.Finish)
			return;
		if(_curState == SummonState.Summon) {
			if(pbSummon.sliderValue < 1) {
				pbSummon.sliderValue += 0.5f * Time.deltaTime;
			} else {
				// With none of the item left, the summon is paid from deposit.
				if(self.GetMaterial(selectedMaterialID).num > 0) {
					SendSummonRequest(selectedMaterialID);
				} else {
					SendDepositSummonRequest(selectedMaterialID);
				}
			}
		}
	}

	/// <summary>
	/// While summoning, Back returns to the start screen instead of closing.
	/// </summary>
	public override void Back() {
		if(_curState == SummonState.Ready || _curState == SummonState.Finish)
			Close();
		else {
			_curState = SummonState.Ready;
			CloseAllChildWindow();
			RefreshInfo();
		}
	}

	/// <summary>
	/// Undoes what OnOpen, StartSummon and OnSummonComplete set up, including the shake listener.
	/// </summary>
	protected override void OnClose() {
		_curState = SummonState.Ready;
		if(_objHero != null)
			GameObject.Destroy(_objHero);
		sceneRoot.SwitchHeroPlatForm(false);
		UIMessage.instance.ShowGesturePrompt(UIMessage.GesturePrompt.None);
		skListener.StopListen(OnShakeInput);
		account.materialEvent -= OnMaterialChanged;
		account.heroChangedEvent -= OnAccountHeroChanged;
		account.attributes.changedEvent -= OnBuyHeroLimitChanged;
	}

	public void StartSummon()
	{
		CloseAllChildWindow();
		int heroLimit = account.HeroNumLimit;
		// The limit is checked against heroesClone.Count here.
		if (heroLimit <= account.heroesClone.Count) {
			labHeroMax.text = string.Format (UITextLib.Text ("uiMaxHeroText"), heroLimit);
			OpenChildWindow (winHeroMax);
		} else {
			OpenChildWindow (winSummon);
			// The bar starts at 0.05, not 0.
			pbSummon.sliderValue = 0.05f;
			_curState = SummonState.Summon;
			// The effect prefab name is built from the material id. An effect left from an earlier
			// run is kept.
			if(_fxSummom == null) _fxSummom = FxLibrary.AddFx(fxRoot_heroPlatform, "fx_" + selectedMaterialID);
			SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxProgressWay"));
		}
	}

	void OnClick_ShowLuckMes(GameObject sender) {
	}

	public void OnMaterialSelected(string materialID)
	{
		selectedMaterialID = materialID;
		StartSummon();
	}

	#region button message

	/// <summary>
	/// Shakes count only after a summon finished. Listening stops at once, so one shake starts at
	/// most one summon.
	/// </summary>
	void OnShakeInput(float time) {
		if(_curState != SummonState.Finish)
			return;
		skListener.StopListen(OnShakeInput);
		UIMessage.instance.ShowGesturePrompt(UIMessage.GesturePrompt.None);
		if(_objHero != null)
			GameObject.Destroy(_objHero);
		if(self.GetMaterial(selectedMaterialID).num > 0) {
			StartSummon();
		} else {
			// Without the item, a repeat summon needs at least the listed deposit cost for it.
			// Otherwise prompt and go back to the start screen.
			if (self.deposit < _XmlSet.Instance.summonHero.listSummonCost[selectedMaterialID].cost)
			{
				UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));
			}
			else
			{
				StartSummon();
				// Return so RefreshInfo doesn't tear down the summon just started.
				return;
			}
			RefreshInfo();
		}
	}

	#endregion

	#region Client Send Request
	void SendSummonRequest(string materialID)
	{
		Dictionary<byte, object> pars = new Dictionary<byte, object>();
		pars[0] = OperationCode.C2SHero.Summon;
		pars[1] = materialID;
		Client.instance.SendRequest((byte)OperationCode.C2S.hero, pars);
		// Leaving Summon right away stops UpdateInfo from sending again while waiting.
		_curState = SummonState.Finish;
	}

	void SendDepositSummonRequest(string materialID)
	{
		Dictionary<byte, object> pars = new Dictionary<byte, object>();
		pars[(byte)0] = materialID;
		Client.instance.SendRequest((byte)OperationCode.C2S.depositSummonHero, pars);
		_curState = SummonState.Finish;
	}
	#endregion

		/// <summary>
		/// Opens this window first, then replaces any child with the delete-hero view.
		/// </summary>
		void OpenWindow_DelHero ()
		{
				Open ();
				CloseAllChildWindow ();
				OpenChildWindow (winDelHero);
		}

		void OpenWindow_SummonHero ()
		{
				CloseChildWindow (winDelHero);
				OpenChildWindow (winUseItem);
		}
		
		/// <summary>
		/// Below 10, negatives included, gives Lv1. 10 to 39 gives Lv2, 40 to 59 Lv3, 60 to 89 Lv4,
		/// and 90 or more Lv5. So luck 45 gives Lv3.
		/// </summary>
		string LuckName (int luck)
		{
				if (luck < 10) {
						return UITextLib.Text ("ui_LuckName_Lv1");
				} else if (luck < 40) {
						return UITextLib.Text ("ui_LuckName_Lv2");
				} else if (luck < 60) {
						return UITextLib.Text ("ui_LuckName_Lv3");
				} else if (luck < 90) {
						return UITextLib.Text ("ui_LuckName_Lv4");
				} else
						return UITextLib.Text ("ui_LuckName_Lv5");
		}

	void OnBuyHeroLimitChanged(cslib.Attributes attributes, byte key, object oldValue, object newValue) {
		// Other attribute keys are ignored. This one reruns RefreshInfo and its limit check.
		if(key != 66) return;
		RefreshInfo ();
	}
}
