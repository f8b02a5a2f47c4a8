using UnityEngine;
using System;
using System.Collections.Generic;
using elnovik;
using elnovik.excel;
using belratia.client;
using cslib;

/// <summary>
/// Garrison setup screen for one battle stage. Edits go to the root window's garrisonClone and are
/// sent to the server. garrison is the owner's live copy, read here for resource checks.
/// </summary>
public class UIGarrisonWindow : UIWindow
{
	public UIGarrisonRoot rootWindow;

	public UIGarrisonChallengeWindow challengeWindow;
	public UIGarrisonMeleeWindow meleeWindow;

	public List<GarrisonHeroGroup> heroGroups;
	public UIGarrisonEnemyHero[] enemyHeros;

	public UILabel labFood;
	public UILabel labSoldier;
	public UILabel labAction;
	public UILabel labToken;

	public UIButton buttonSubmit;
	public UIButton btnSupply;

	public UISprite uiTitle;

	public GameObject objTutor;

	/// <summary>
	/// Index of the hero group whose outline is shown; -1 means none.
	/// </summary>
	private int click_index = -1;
	/// <summary>
	/// Slot that ReplySelect writes to. While it is -1, ReplySelect does nothing until
	/// RequestSelect sets a slot.
	/// </summary>
	private int focusIndex;
	/// <summary>
	/// Cached by RefreshFood and read by foodEnough and OnClick_OK, so RefreshFood must run before
	/// either of them.
	/// </summary>
	private int foodRequire;
	/// <summary>
	/// Account level from which the quick resupply button can appear.
	/// </summary>
	public int SupplyLv = 6;

	public Garrison garrison
	{
		get
		{
			return rootWindow.garrison;
		}
	}

	public Garrison garrisonClone
	{
		get
		{
			return rootWindow.garrisonClone;
		}
	}

	public Stage stageInfo
	{
		get
		{
			return rootWindow.stageInfo;
		}
	}

	bool foodEnough
	{
		get { return garrison.owner.food >= foodRequire; }
	}

	ClientAccount self
	{
		get { return AccountSet.Instance.self; }
	}

	/// <summary>
	/// Heroes that the owner has placed in a building are not counted against MaxGarrisonHeroNum.
	/// </summary>
	public int GetCurrentGarrisonHeroNum ()
	{
		int result = 0;
		foreach (Garrison.Group group in garrisonClone.groups) {
			if (group.hero != null && group.hero.owner.FindBuildingByHero (group.hero) == null) {
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// Still true when the count equals the limit.
	/// </summary>
	public bool isActived ()
	{
		int maxNum = self.MaxGarrisonHeroNum;
		int currentNum = GetCurrentGarrisonHeroNum ();
		return currentNum <= maxNum;
	}

	public bool isFull ()
	{
		int maxNum = self.MaxGarrisonHeroNum;
		int currentNum = GetCurrentGarrisonHeroNum ();
		return currentNum == maxNum;
	}

	/// <summary>
	/// Must be paired with UnRegisteEvent in OnClose, or the account keeps calling into a closed
	/// window.
	/// </summary>
	protected void RegisteEvent ()
	{
		if (AccountSet.Instance.self != null) {
			AccountSet.Instance.self.attributes.changedEvent += OnChangedEvent;
			AccountSet.Instance.self.garrisonEvent += OnGarrisonChanged;
		}
	}

	protected void UnRegisteEvent ()
	{
		if (AccountSet.Instance.self != null) {
			AccountSet.Instance.self.attributes.changedEvent -= OnChangedEvent;
			AccountSet.Instance.self.garrisonEvent -= OnGarrisonChanged;
		}
	}

	protected override void OnOpen ()
	{
		objTutor.SetActive (false);
		RegisteEvent ();
		InitTitle ();
	}

	protected override void OnOpened ()
	{
		buttonSubmit.gameObject.SetActive(true);
		buttonSubmit.isEnabled = true;
		RefreshButton();
	}

	protected override void OnClose()
	{
		buttonSubmit.gameObject.SetActive(false);
		btnSupply.gameObject.SetActive(false);
		buttonSubmit.isEnabled = false;
		UnRegisteEvent ();
	}

	/// <summary>
	/// Only these attribute keys trigger a refresh; other attribute changes are ignored.
	/// </summary>
	public void OnChangedEvent (Attributes attributes, byte key, object oldValue, object newValue)
	{
		switch (key) {
		case 20:
		case 23:
		case 8:
		case 34:
			RefreshInfo ();
			break;
		}
	}

	/// <summary>
	/// The server's garrison replaces the root copy only when it is the instance shown. Info and
	/// the hero list refresh for any garrison change.
	/// </summary>
	void OnGarrisonChanged (ClientAccount _account, ClientGarrison _garrison) {
		if (_garrison == garrison) {
			rootWindow.garrison = _garrison;
		}
		this.RefreshInfo ();
		this.rootWindow.RefreshHeroList ();
	}

	void InitTitle ()
	{
		if(stageInfo==null)return;
		if(stageInfo.type==StageType.Challenge)
		{
			uiTitle.spriteName="BgBattleDanTiao";
		}
		else if(stageInfo.type==StageType.Melee)
		{
			uiTitle.spriteName="BgBattleBingZhan";
		}
		else
		{
			uiTitle.spriteName="BgBattleHunZhan";
		}
	}

	/// <summary>
	/// Stages other than Challenge and Melee open both child windows.
	/// </summary>
	void RefreshChildWindow()
	{
		if(stageInfo.type==StageType.Challenge)
		{
			OpenChildWindow(challengeWindow);
		}
		else if(stageInfo.type==StageType.Melee)
		{
			OpenChildWindow(meleeWindow);
		}
		else
		{
			OpenChildWindow(challengeWindow);
			OpenChildWindow(meleeWindow);
		}
	}

	/// <summary>
	/// Non-short-circuit &amp; makes every Refresh method run and update its label even after an
	/// earlier check fails. The supply button depends only on the food and soldier checks.
	/// </summary>
	public void RefreshButton()
	{
		bool buttonEnabled = RefreshAction()
			& RefreshToken()
			& RefreshLeader()
			& garrisonClone.heroNum>0;

		bool soldierEnable = RefreshFood ()
			& RefreshSoldier ();
		RefreshSupply(soldierEnable);

		buttonEnabled = buttonEnabled && soldierEnable;
		
		buttonSubmit.isEnabled = buttonEnabled;
	}
	
	public override void RefreshInfo ()
	{
		RefreshChildWindow();
		RefreshButton ();
		// Reset after refreshing, so a pending slot selection is dropped.
		focusIndex = -1;
	}

	/// <summary>
	/// The clone's freeSoldier is raised by int.MaxValue minus soldier, so the estimate is not
	/// limited by the soldiers on hand. The button appears from SupplyLv when food or soldiers fall
	/// short.
	/// </summary>
	void RefreshSupply(bool enable)
	{
		Garrison newGarrion = garrisonClone.Clone () as ClientGarrison;
		newGarrion.freeSoldier += int.MaxValue - newGarrion.soldier;
		int soldierCost = 0;
		using (Troop troop = new Troop(null, newGarrion))
			soldierCost = troop.CalcSoldierRequire(stageInfo);
		
		var openRequire = self.level >= SupplyLv;
		
		var show = openRequire && !enable;
		
		if (openRequire && garrisonClone.soldier < soldierCost) {
			show = true;
		}

		btnSupply.gameObject.SetActive(show);

		if(!show)
		{
			return;
		}
		// Cost grows with the square of supplies already used. For example, base 10 after 3 uses
		// costs 10 * 9 = 90.
		var calcParam = _ExcelSet.Instance.calcParam.Items["FastSupply"];
		int base_cost = (int)calcParam [0];
		int cost = (int)(base_cost * System.Math.Pow (self.fastSupplyTime, 2));
		
		// Labels are found by GameObject name, so renaming labDeposit or labNum in the prefab
		// stops their update.
		UILabel[] uilabs = btnSupply.gameObject.GetComponentsInChildren<UILabel>();
		
		foreach (var item in uilabs) {
			if(item.name == "labDeposit")
			{
				item.text = string.Format("[ff0000]-{0}", cost);
			}
			
			if(item.name == "labNum")
			{
				bool canFastSupply = self.canFastSupply;
				int count = self.fastSupplyTime;
				int max = self.maxFastSupply;
				if(canFastSupply)
				{
					item.text = string.Format("[00ff00]{0}/{1}", count,max);
				}
				else
				{
					item.text = string.Format("[ff0000]{0}/{1}", count,max);
				}
			}
		}		
	}
	
	/// <summary>
	/// Always returns true, so a shortage never disables submit by itself. It shows only as red,
	/// pulsing text.
	/// </summary>
	public bool RefreshSoldier ()
	{
		Garrison newGarrion = garrisonClone.Clone () as ClientGarrison;
		newGarrion.freeSoldier += int.MaxValue - newGarrion.soldier;
		int soldierCost = 0;
		using (Troop troop = new Troop(null, newGarrion))
			soldierCost = troop.CalcSoldierRequire(stageInfo);
		
		int remainder = garrisonClone.soldier - soldierCost;
		labSoldier.alpha = 1f;
		UITweener uiTween = labSoldier.gameObject.GetComponent<UITweener>();
		
		// More than 100 spare soldiers shows plain text. 0 to 100 shows red and pulsing. Below
		// zero, the need prompt replaces the number.
		if (remainder > 100) {
			labSoldier.text = string.Format ("{0}:{1}",
			                                 UITextLib.Text ("ui_Base_Soldier"),
			                                 remainder);
			if(uiTween != null)
				uiTween.enabled = false;
		} else if (remainder >=0) {
			labSoldier.text = string.Format ("[ff0000]{0}:{1}",
			                                 UITextLib.Text ("ui_Base_Soldier"),
			                                 remainder);
			if(uiTween != null)
			{
				uiTween.style = UITweener.Style.PingPong;
				uiTween.enabled = true;
			}
		} else {
			labSoldier.text = string.Format("[ff0000]{0}",
			                                UITextLib.Text("ui_Prompt_NeedSoldier"));
			if(uiTween != null)
			{
				uiTween.style = UITweener.Style.PingPong;
				uiTween.enabled = true;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// A zero or negative cost hides the whole row and asks the parent layout to reposition. The
	/// check reads the garrison owner's action power, while the label shows the local account's.
	/// </summary>
	public bool RefreshAction ()
	{
		if (stageInfo.actionPower <= 0) {
			labAction.transform.parent.gameObject.SetActive(false);
			labAction.gameObject.SendMessageUpwards("Reposition", SendMessageOptions.DontRequireReceiver);
			return true;
		} else {
			labAction.transform.parent.gameObject.SetActive(true);
			labAction.gameObject.SendMessageUpwards("Reposition", SendMessageOptions.DontRequireReceiver);
		}

		bool r = stageInfo.actionPower <= garrison.owner.actionPower;

		if (r) {
			this.labAction.text = string.Format ("{0}/{1}",
			                                     stageInfo.actionPower,
			                                     AccountSet.Instance.self.actionPower);
		} else {
			this.labAction.text = string.Format ("[ff0000]{0}/{1}",
			                                     stageInfo.actionPower,
			                                     AccountSet.Instance.self.actionPower);
		}

		return r;
	}
	
	/// <summary>
	/// Same rule as RefreshAction: a zero or negative cost hides the row, otherwise the owner's
	/// againstToken is compared.
	/// </summary>
	public bool RefreshToken ()
	{
		if (stageInfo.token <= 0) {
			labToken.transform.parent.gameObject.SetActive(false);
			labToken.gameObject.SendMessageUpwards("Reposition");
			return true;
		} else {
			labToken.transform.parent.gameObject.SetActive(true);
			labToken.gameObject.SendMessageUpwards("Reposition");
		}
		
		var r = (stageInfo.token <= garrison.owner.againstToken);

		if (r) {
			this.labToken.text = string.Format ("{0}/{1}",
			                                    stageInfo.token,
			                                    AccountSet.Instance.self.againstToken);
		} else {
			this.labToken.text = string.Format ("[ff0000]{0}/{1}",
			                                    stageInfo.token,
			                                    AccountSet.Instance.self.againstToken);
		}
		
		return r;
	}

	/// <summary>
	/// Sets foodRequire as a side effect before foodEnough is read.
	/// </summary>
	public bool RefreshFood ()
	{
		using (Troop troop = new Troop(null, garrisonClone))
			foodRequire = troop.CalcFoodRequire (stageInfo);

		if (foodEnough) {
			this.labFood.text = string.Format ("{0}/{1}",
			                                   foodRequire,
			                                   AccountSet.Instance.self.food);
		} else {
			this.labFood.text = string.Format ("[ff0000]{0}",
			                                   foodRequire,
			                                   AccountSet.Instance.self.food);
		}

		return foodEnough;
	}

	/// <summary>
	/// Challenge and Special stages need a leader hero; other stage types pass.
	/// </summary>
	public bool RefreshLeader()
	{
		ClientHero leader  = garrisonClone.leaderGroup.hero as ClientHero;
		if (stageInfo.type == StageType.Challenge || stageInfo.type == StageType.Special)
			return (leader != null);
	    return true;
	}

    public void RequestSelect( int index )
    {
        if( focusIndex == index )
        {
			return;
        }
        focusIndex = index;
    }

    /// <summary>
    /// Puts hero into the focused slot, or clears it when hero is null. The hero is first removed
    /// from any other slot, so it ends up in one slot only. Picking the hero already in that slot
    /// changes nothing.
    /// </summary>
    public void ReplySelect( ClientHero hero, bool setup_garrsion = true )
    {
        if( focusIndex == -1 )
		{
			return;
		}
        objTutor.SetActive(false);
        DisableLastOutline();
        
        if( hero != null )
        {
            if( garrisonClone.groups[focusIndex].heroID == hero.id )
            {
                return;
            }
            foreach (GarrisonHeroGroup g in heroGroups)
            {
				if( garrisonClone.groups[g.index].heroID == hero.id)
				{
					g.AlterData( null, 0 );
				    
				}
			}
		}
        
        // The slot's soldier count is the hero's soldierLead, or 0 when cleared.
        heroGroups[focusIndex].AlterData( hero, hero != null? (int)hero.soldierLead : 0);
        
		if(setup_garrsion)
		{
			SetupGarrison();
		}
    }

	/// <summary>
	/// Swaps using two ReplySelect calls. The first does not send; the second sends the whole
	/// garrison once. The master position moves with its hero.
	/// </summary>
	public void SwapSelect(int posFrom, int posTo)
	{
		if(posFrom == posTo )
		{
			return;
		}
		var clientHero1 = garrisonClone.groups[posFrom].hero as ClientHero;
        var clientHero2 = garrisonClone.groups[posTo].hero as ClientHero;
		
		focusIndex = posFrom;
		// Putting hero2 into posFrom also clears posTo, because ReplySelect removes a hero from
		// its old slot. hero1 is then placed into posTo.
		ReplySelect(clientHero2, false);

		if(posFrom == garrisonClone.masterPos)
		{
			garrisonClone.masterPos = posTo;
		}
		else if(posTo == garrisonClone.masterPos)
		{
			garrisonClone.masterPos = posFrom;
		}
		
		focusIndex = posTo;
		ReplySelect(clientHero1);
	}

    /// <summary>
    /// Sends the key and master position. Keys 3 to 14 then hold hero ID and soldier count for each
    /// of the six slots.
    /// </summary>
    public void SetupGarrison()
    {
		Dictionary<byte, object> request = new Dictionary<byte, object> ();
		request [0] = default(OperationCode.C2SGarrison);
		request [1] = garrisonClone.key;
		request [2] = garrisonClone.masterPos;
		
		byte index = 3;
		
		for (int i=0; i<6; i++) {
			request [index++] = garrisonClone.groups [i].heroID;
			request [index++] = garrisonClone.groups [i].soldier;
		}
		
		Client.instance.SendRequest (7, request);

    }
	
	/// <summary>
	/// Same layout as SetupGarrison, but every soldier count is 0 and the heroes stay in place.
	/// </summary>
	void SetupEmptyGarrison()
	{
		Dictionary<byte, object> request = new Dictionary<byte, object> ();
		request [0] = default(OperationCode.C2SGarrison);
		request [1] = garrisonClone.key;
		request [2] = garrisonClone.masterPos;
		
		byte index = 3;
		
		for (int i=0; i<6; i++) {
			request [index++] = garrisonClone.groups [i].heroID;
			request [index++] = 0;
		}
		
		Client.instance.SendRequest (7, request);
		
	}
	
    /// <summary>
    /// Ignored unless the window is fully opened. Food and hero count are checked again before
    /// sending. The confirm action runs once and is cleared, and the button is disabled to block a
    /// second submit.
    /// </summary>
    void OnClick_OK(object sender)
    {
		if( this.state != State.Opened )
		{
			return;
		}
        if (buttonSubmit.isEnabled)
		{
			if (garrison.owner.food < foodRequire || garrisonClone.heroNum <= 0) {
				return;
			}

            SetupGarrison();

			if (rootWindow.confirmAction != null) {
				rootWindow.confirmAction();
				rootWindow.confirmAction = null;
			}

			buttonSubmit.isEnabled = false;
        }
    }

	/// <summary>
	/// Sends the garrison with zero soldiers before asking for a quick resupply of this stage.
	/// </summary>
	void OnClick_Supply(object sender)
	{
		bool canFastSupply = this.self.canFastSupply;
		if (canFastSupply == false)
		{
			UIMessage.instance.SendMes(UITextLib.Text("Error_Tip_Supply_Times"));
			return;
		}

		SetupEmptyGarrison ();

		Dictionary<byte, object> request = new Dictionary<byte, object> ();
		request [0] = OperationCode.C2SMission.QuerySupply;
		request [1] = rootWindow.stageID;
		Client.instance.SendRequest (10, request);
	}

    /// <summary>
    /// Moves the outline from the previous group to the clicked one and opens the hero list.
    /// </summary>
    public void OnClick_HeroGroup(GarrisonHeroGroup ghg)
    {
        GarrisonHeroGroup lastGhg = null;
        if( this.click_index != -1 )
        {
			lastGhg = heroGroups[click_index];
		}
        if( lastGhg != null )
        {
			lastGhg.DisableOutline();
        }
		click_index  = ghg.index;
        
        ghg.EnableOutline();
        rootWindow.ShowHeroList();
    }

    /// <summary>
    /// Also resets click_index to -1 and closes the hero list.
    /// </summary>
    public void DisableLastOutline()
    {
        GarrisonHeroGroup lastGhg = null;
        
        if (this.click_index != -1 )
        {
            lastGhg = heroGroups[click_index];
        }
        if (lastGhg != null )
        {
            lastGhg.DisableOutline();
        }
        click_index = -1;
        rootWindow.HideHeroList();
    }
}
