using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using cslib;
using elnovik;
using elnovik.excel;
using Account = elnovik.Account;

/// <summary>
/// Shows resource, item and text messages, hints and the waiting indicator, and listens to the
/// current account for changes.
/// </summary>
public class UIMessage : MonoBehaviour
{
	public enum MesType{
		Top,
		Center,
		Hud,
	}
	private const float c_HudInterval = 0.3f;	//0.3秒消息提示间隔
	/// 关闭窗口消息(back)
	public UIDefense defenseWindow;
	public UIGestureListener gesListerner;
	public UIMessageWindow winMes_Top;
	public UIMessageWindow winMes_Certer;
	public UIItemMessage winMes_item;
	public UIWindow uiGuidePoint;
	public UIWaiting uiWaiting;
	public UIBehaviorHelp winHelp;
	
	public HUDText textHUD;
	public HUDMes mesHud;			//头顶文字提示，单次呼叫用
	public HUDMes bdMesHud;		//头顶文字提示
	public UILabel mesGesturePrompt;
	public Camera uiCam;
	public UIStorageRewardWindow winReward;
	public UIConfirm winConfirm;
	public UIScrollNoticeWindow winScrollNotice;
	
	ClientAccount account;
	
	public enum GesturePrompt{
		None = 0,
		Click_Next = 1,
		Click_Back = 2,
		Down_Back,
		Down_Next,
		Up_Next,
		Up_Back,
		Left_Next,
		Left_Back,
		Right_Back,
		Right_Next,
		Shake_Again,
		
	}

	public UIMessage()
	{
		// Set in the constructor, so the most recently constructed component becomes instance.
		UIMessage.instance = this;
	}

	public static UIMessage instance {get; private set;}

	//跑马灯 数据包
	public Queue<ClientNotice> noticeSystem = new Queue<ClientNotice>();
	public Queue<ClientNotice> noticeUser = new Queue<ClientNotice>();
	public Queue<ClientNotice> noticeBattle = new Queue<ClientNotice>();
	
	public void Start()
	{
		AccountSet.Instance.appointEvent += OnAppointAccount; 
	}
	
	public void OnDestroy()
	{
		AccountSet.Instance.appointEvent -= OnAppointAccount; 
		if(account != null)
		{
			account.attributes.changedEvent -= OnAccountChanged;
			account.marchEvent -= OnMarchEvent;
			account.materialEvent -= OnMaterialChangeEvent;
		}
	}
	
	private void OnAppointAccount(WatchMode _watchMode, bool _manual)
	{
		// Unhooks the previous account first, so a reappointed or replaced account does not
		// deliver each change twice.
		if(account != null)
		{
			account.attributes.changedEvent -= OnAccountChanged;
			account.marchEvent -= OnMarchEvent;
			account.materialEvent -= OnMaterialChangeEvent;
		}
		account = AccountSet.Instance.self;
		account.attributes.changedEvent += OnAccountChanged;
		account.marchEvent += OnMarchEvent;
		account.materialEvent += OnMaterialChangeEvent;

	}
	
	private void OnAccountChanged(Attributes attributes, byte key, object oldValue, object newValue)
	{
		// Only int attributes produce messages; newValue is assumed to be an int as well.
		if(oldValue is int)
		{
			StartCoroutine(DealMessage((Account.SyncKey)key, (int)oldValue, (int)newValue));
		}
	}
	
	private IEnumerator DealMessage(Account.SyncKey key, int oldValue, int newValue)
	{
		// Both values are captured at the event, so the 0.2 s wait only delays the display.
		yield return new WaitForSeconds(0.2f);
		switch(key)
		{
		case Account.SyncKey.money:
			SendPropertyHUDMes(newValue - oldValue, "IcoGold");
			break;
		
		case Account.SyncKey.food:
			SendPropertyHUDMes(newValue - oldValue, "IcoFood");
			break;
		case Account.SyncKey.wood:
			SendPropertyHUDMes(newValue - oldValue, "IcoWood");
			break;
			
		case Account.SyncKey.actionPower:
			SendPropertyHUDMes(newValue - oldValue, "IcoAction");
			break;
			
		case Account.SyncKey.deposit:
			SendPropertyHUDMes(newValue - oldValue, "IcoRMB");
			break;
		
		case Account.SyncKey.exp:
			int expBias = newValue - oldValue;
			if (expBias > 0)
			{
				SendPropertyHUDMes(expBias, "IcoExp");
			}

			break;
		case Account.SyncKey.prestigeExp:
			SendPropertyHUDMes(newValue - oldValue, "IcoPrestege");
                break;
            case Account.SyncKey.prosperity:
                SendPropertyHUDMes(newValue - oldValue, "icoProsperitye");

                break;
            case Account.SyncKey.loyalty:
                SendPropertyHUDMes(newValue - oldValue, "icoLoyalty");
                break;
            case Account.SyncKey.againstToken:
				SendPropertyHUDMes(newValue - oldValue, "Icon_TaoFaLing");
				break;
		case Account.SyncKey.challengeTimes:
			SendPropertyHUDMes(newValue - oldValue, "IcoYanWuToken");
			break;
		
		case Account.SyncKey.level:
			int levelBias = newValue - oldValue;
			// A rise from level 0 shows nothing; only later level gains open the level-up window.
			if (levelBias > 0 && oldValue > 0)
			{
				UIManager.instance.winLevelUp.ShowlevelUpMes(newValue);
			}

			break;
		
		case Account.SyncKey.vip:
			// The VIP window is refreshed only while it is the focused view.
			if(SceneBase.currentFocus == UIManager.instance.winVip)
			{
				UIManager.instance.winVip.RefreshInfo();
			}
			break;
			
		case Account.SyncKey.fighting:
			SendPropertyHUDMes(newValue - oldValue, "CharJiFen");
			break;
		}
	}
	
	private void OnMaterialChangeEvent(ClientAccount account, string materialID, int oldNum, int newNum)
	{
		// Material ids missing from the table are ignored.
		if(_ExcelSet.Instance.material.Items.ContainsKey(materialID))
		{
			elnovik.excel.Material mat = _ExcelSet.Instance.material.Items[materialID];
			int bias = newNum - oldNum;
			SendItemMes(bias, mat);
		}
	}
	
	private void OnMarchEvent(ClientAccount account, March march)
	{
		if(march.leftTime <= 0)
		{
			TutorialLib.instance.StartMissionChat("marchReady");
		}
	}
	
	//发送Item消息
	public void SendItemMes(int value, elnovik.excel.Material item)
	{
		// Only gains are shown, and items with the immediately flag never are.
		if(value <= 0)
		{
			return;
		}
		if(item.immediately == true)
		{
			return;
		}
		if(item.valuable > 100)
		{
			//发大礼包
			Dictionary<byte,object> _parameters = new Dictionary<byte, object>();
			// Passed as one id and one count, so the box shows a single entry. For example, id
			// "X048" with value 3 gives {"X048": 3}.
			_parameters.Add((byte)0,item.id);
			_parameters.Add((byte)1,value);
			ShowMaterialBox(_parameters);
		}
		else
		{
			if(winMes_item.state != UIWindow.State.Closed)
			{
				// While the item window is busy, each pending item retries on its own 0.5 s timer
				// until the window is closed.
				StartDelayCall(0.5f,()=> { SendItemMes(value, item); });
				return;
			}
			winMes_item.Show(item, value);
		}
		
		
	}

	//发送HUD消息
	public void SendPropertyHUDMes(int value, string icoName)
	{
		if (bdMesHud != null)
		{
			// Gains are green; zero and losses are white.
			SendHUDMes(icoName, value, value > 0? Color.green : Color.white, bdMesHud);
		}
		else
		{
			SendHUDMes(icoName, value, value > 0? Color.green : Color.white, Vector3.zero);
		}
		// bdMesHud is one-shot: a caller must set it before each change or the message goes to the
		// default position.
		bdMesHud = null;
	}

	public void Clear()
	{
		ShowGesturePrompt(GesturePrompt.None);
		winMes_Top.Close();
		winMes_Certer.Close();
		uiGuidePoint.Close();
		ShowWaiting(false);
	}
	
	/// <summary>
	/// Shows the gesture prompt.
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	public void ShowGesturePrompt(GesturePrompt type)
	{
		if(type == GesturePrompt.None)
		{
			mesGesturePrompt.gameObject.SetActive(false);
			return;
		}
		// Types without a case show an empty label.
		string str = string.Empty;
		switch(type)
		{
		case GesturePrompt.Click_Next:
			str = UITextLib.Text("ui_Prompt_ClickToNext");
			break;
		case GesturePrompt.Click_Back:
			str = UITextLib.Text("ui_Prompt_ClickToBack");
			break;
		case GesturePrompt.Down_Back:
			str = "Down to Back!";
			break;
		case GesturePrompt.Down_Next:
			str = "Down to Go!";
			break;
		case GesturePrompt.Up_Next:
			str = "Up to Go!";
			break;
		case GesturePrompt.Up_Back:
			str = "Up to Back!";
			break;
		case GesturePrompt.Left_Next:
			str = "Left to Go!";
			break;
		case GesturePrompt.Left_Back:
			str = "Left to Back!";
			break;
		case GesturePrompt.Right_Next:
			str = UITextLib.Text("ui_Prompt_RightToNext");
			break;
		case GesturePrompt.Right_Back:
			str = "Right to Back!";
			break;
		case GesturePrompt.Shake_Again:
			str = UITextLib.Text("ui_Prompt_ShakeToAgain");
			break;
		default:
			break;
		}
		mesGesturePrompt.gameObject.SetActive(true);
		mesGesturePrompt.text = str;
	}	
	
	public void ShowWaiting(bool show)
	{
		if(show)
		{
			uiWaiting.gameObject.SetActive(true);
		}
		else
		{
			// The hide waits 0.5 s and then runs regardless, so a ShowWaiting(true) inside that
			// delay is still switched off.
			StartCoroutine(HideWaiting());
		}
	}
	
	private IEnumerator HideWaiting()
	{
		yield return new WaitForSeconds(0.5f);
		uiWaiting.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sends the message.
	/// </summary>
	/// <param name='mes'>
	/// Message.
	/// </param>
	/// <param name='stayTime'>
	/// Stay time.
	/// </param>
	/// <summary>
	/// Ui messge.
	/// Top 上方显示信息
	/// Center 屏幕中间显示
	/// Hud 始终停留在世界坐标系从下往上飘
	/// </summary>
	public void SendMes(string mes, UITextLib.MarkType color, float stayTime, MesType type)
	{
		if(type == MesType.Hud)
		{
			textHUD.Add(mes, UITextLib.GetColorByMarkType(color), stayTime);
			return;
		}

		UIMessageWindow actObj = null;
		switch(type)
		{
		case MesType.Top:
			actObj = winMes_Top;
			break;
		case MesType.Center:
			actObj = winMes_Certer;
			break;
		default:
			break;
		}

		if(actObj != null )
		{
			// An open window is closed first, so the new text replaces the old message instead of
			// waiting.
			if(actObj.state != UIWindow.State.Closed)
			{
				actObj.Close();
			}
			
			actObj.labMes.text = mes;
			UITextLib.MarkText(actObj.labMes, color);
			actObj.stayTime = stayTime;
			actObj.Open(true);
		}
	}

	public void SendMes(string mes)
	{
		SendMes(mes, UITextLib.MarkType.White, 1.0f, MesType.Top);
	}

	public void SendMes(string mes, float stayTime)
	{
		SendMes(mes, UITextLib.MarkType.White, stayTime, MesType.Top);
	}
	
	public void SendMes(string mes, float stayTime, MesType type)
	{
		SendMes(mes, UITextLib.MarkType.White, stayTime, type);
	}

	public void SendMes(string mes, UITextLib.MarkType color)
	{
		SendMes(mes, color, 1.0f, MesType.Top);
	}
	
	public void SendHUDMes(string icoName, object mes)
	{
		SendHUDMes(icoName, mes, Color.white, Vector3.zero);
	}
	
	/// <summary>
	/// Sends the H UD mes.
	/// </summary>
	/// <param name='mes'>
	/// Mes.
	/// </param>
	/// <param name='hudRoot'>
	/// Hud root.
	/// </param>
	public void SendHUDMes(string icoName, object mes, Color color, HUDMes hudRoot)
	{
		HUDMes oldMes = mesHud;
		mesHud = hudRoot;
		// mesHud is swapped for the call and restored afterwards. An inactive root drops the
		// message.
		if(hudRoot.gameObject.activeSelf)
		{
			SendHUDMes(icoName, mes, color, mesHud.transform.position);
		}

		mesHud = oldMes;
	}
	
	private float _hudSendTime;
	private int _hudNum = 0;
	private IEnumerator DelaySendHUDMes(string icoName, object mes, Color color, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		// Uses the value of mesHud when the delay ends, not the value it had when the message was
		// sent.
		mesHud.Add(icoName, mes, color, 0.1f);
		_hudSendTime = Time.realtimeSinceStartup;
		_hudNum--;
	}
	
	
	/// <summary>
	/// Sends the H UD mes.
	/// </summary>
	/// <param name='mes'>
	/// Mes.
	/// </param>
	/// <param name='icoName'>
	/// Ico name.
	/// </param>
	/// <param name='pos'>
	/// 个使用参数pos，因为ngui的层级问题.
	/// </param>
	public void SendHUDMes(string icoName, object mes, Color color, Vector3 pos)
	{
		// Spaces messages 0.3 s apart. Example: sent at t=10 and shown at once; another at 10.1
		// waits 0.2 s and shows at 10.3. A third at 10.15 waits 0.15 + 1×0.3 = 0.45 s and shows at
		// 10.6.
		if (mesHud == null)
			return;
		
		Vector3 newpos = new Vector3(pos.x, pos.y, mesHud.transform.position.z);
		mesHud.transform.position = newpos;
		float delTime = Time.realtimeSinceStartup - _hudSendTime;
		if(delTime > c_HudInterval)
		{
			// The first call, or a call more than 0.3 s after the last send, is shown at once.
			_hudSendTime = 0f;
		}
		
		if(_hudSendTime == 0f)
		{
			mesHud.Add(icoName, mes, color, 0.1f);
			_hudSendTime = Time.realtimeSinceStartup;
		}
		else
		{
			float delayTime = c_HudInterval - delTime;
			// At exactly the interval the delay is zero and the message is not shown.
			if(delayTime > 0)
			{
				StartCoroutine(DelaySendHUDMes(icoName, mes, color, delayTime + _hudNum * c_HudInterval));
				_hudNum++;
			}
		}
		
	}

    //延迟调用
	public void StartDelayCall(float time, System.Action action)
	{
        StartCoroutine(DelayCall(time, action));
    }

    IEnumerator DelayCall(float time, System.Action action)
	{
        yield return new WaitForSeconds(time);
        if (action != null)
		{
            action();
			action = null;
        }
    }

	public Vector3 GetUIPos(Vector2 screenPos)
	{
		Ray ray = uiCam.ScreenPointToRay (screenPos);
		// Intersects the ray with the z = 0 plane. Example: origin z = -10 with direction z = 1
		// gives d = 10.
		float d = -ray.origin.z / ray.direction.z;
		return ray.GetPoint(d);
	}

    /// <summary>
    /// Sets the UI widgets.
    /// </summary>
    /// <param name='target'>
    /// Target.
    /// </param>
    /// <param name='show'>
    /// Show.
    /// </param>
    public static void SetUIWidgets(GameObject target, bool show)
    {
        // Includes inactive children and the target itself; the slider is only looked up on the
        // target.
        UIWidget[] uis = target.GetComponentsInChildren<UIWidget>(true);
        UISlider slider = target.GetComponent<UISlider>();
        BoxCollider[] cols = target.GetComponentsInChildren<BoxCollider>(true);

        for (int i = 0; i < uis.Length; i++)
        {
            uis[i].enabled = show;
        }
        if (slider != null)
        {
            slider.enabled = show;
        }

        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = show;
        }

        BoxCollider col = target.GetComponent<BoxCollider>();
        if(col != null)
        {
            col.enabled = show;
        }
    }

	public void ShowGuidePoint(bool show)
	{
		if(show)
		{
			// Position and rotation are reset on every open, so any earlier placement is not kept.
			uiGuidePoint.transform.localPosition = new Vector3(0,64,0);
			uiGuidePoint.transform.localRotation = Quaternion.Euler(0,0,0);
			uiGuidePoint.Open();
		}
		else
		{
			uiGuidePoint.Close();
		}
	}
	
	public static void Handheld_Vibrate()
	{
		Handheld.Vibrate();
	}
	
	#region prefab
	public static void SelectedShow(GameObject obj, Vector3 scale)
	{
		if(obj == null)
		{
			return;
		}
		TweenScale tween = obj.GetComponent<TweenScale>();
		// The tween is added only once: from and to are fixed on the first call, and later scale
		// arguments are ignored.
		if(tween == null)
		{
			tween = obj.AddComponent<TweenScale>();
			tween.from = scale;
			tween.to = obj.transform.localScale;
			tween.tweenGroup = -1;
			tween.method = UITweener.Method.BounceIn;
			tween.duration = 1f;
		}
		tween.Reset();
		tween.Play(true);
		//音效
		SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxSelected"));
	}
	
	public static void SelectedShow(GameObject obj)
	{
		if(obj == null)
		{
			return;
		}
		SelectedShow(obj, new Vector3(0.95f, 0.9f, 1f));
	}

	public static void FillInPbText(int curValue, int maxValue, UILabel lab, UISlider pb, bool showRed)
	{
		// A maxValue of 0 gives a float division, so there is no exception; the value is infinity
		// or NaN.
		pb.sliderValue = 1.0f * curValue / maxValue;
		if (curValue >= maxValue)
		{
			lab.text = string.Format("{0}/{1}", BigIntDisplay(curValue),BigIntDisplay(maxValue));
		}
		else
		{
			if(showRed)
			{
				lab.text = string.Format("{0}/{1}", BigIntDisplay(curValue),BigIntDisplay(maxValue));
			}else
			{
				lab.text = string.Format("{0}/{1}", BigIntDisplay(curValue),BigIntDisplay(maxValue));
			}
		}
	}
	
	
	/// <summary>
	/// Values above 99999 show as tens of thousands with one truncated decimal. Example: 123456 →
	/// 123 / 10 → "12.3w"; 100000 → "10w".
	/// </summary>
	public static string BigIntDisplay(int num)
	{
		if(num > 99999)
		{
			return (num / 1000) * 1.0f / 10.0f + "w";
		}
		return num.ToString();
	}

    //默认0不变红
	public static void FillInPbText(int curValue, int maxValue, UILabel lab, UISlider pb)
	{
		FillInPbText(curValue, maxValue, lab, pb, false);
	}
	
	/// <summary>
	/// Hours do not wrap at 24 and parts are not zero-padded. Example: 3725 → "1 : 2 : 5".
	/// </summary>
	public static string TimeDisplay(int seconds)
	{
		int hour = seconds / 3600;
		int min = (seconds % 3600) / 60;
		int sec =  (seconds % 3600) % 60;
		string str = string.Format("{0} : {1} : {2}", hour,min,sec);
		return str;
	}
	#endregion 

	public void ShowScrollNotice(ClientNotice cn)
	{
		// Type 1 and unknown types go to the system queue, 2, 4, 5 and 6 to the user queue, and 3
		// to the battle queue.
		switch(cn.type)
		{
		case 1:
			instance.noticeSystem.Enqueue(cn);
			break;
		case 2:
		case 4:
		case 5:
		case 6:
			instance.noticeUser.Enqueue(cn);
			break;
		case 3:
			instance.noticeBattle.Enqueue(cn);
			break;
		default:
			instance.noticeSystem.Enqueue(cn);
			break;
		}

	}

	public void HideScrollNotice()
	{
		winScrollNotice.Close();
	}

	public bool IfNoItemGiveTips(string itemid, string tips, params object[] param)
	{
		// Reads the account appointed through OnAppointAccount, so it needs that account to be
		// set. tips is a text key formatted with param.
		int num = account.GetMaterial(itemid).num;
		if(num <= 0)
		{
			//提示什么不够
			SendMes(string.Format(UITextLib.Text(tips), param));
			return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// Shows the material box.
	/// 展示一个大礼包.
	/// 用法，当物品价值比较大的时候使用
	/// 例如，derum.sendtouser(accountid, note, material1stride,num1,material2stride,num2,material3stride,num3)
	/// (byte)0 物品ID       例如:"X048,X49"
	/// (byte)1 数量		 例如:"1,1"
	/// </summary>
	/// <param name='parameter'>
	/// Parameter.
	/// </param>
	public void ShowMaterialBox(Dictionary<byte,object> parameters)
	{
		// Ids and counts are comma lists matched by index, e.g. "X048,X49" with "1,1". More ids
		// than counts, or a repeated id, throws.
		string materials = parameters[(byte)0].ToString();
		string nums = parameters[(byte)1].ToString();
		Dictionary<string,int> matsNums = new Dictionary<string, int>();
		string[] mats = materials.Split(',');
		string[] nus = nums.Split(',');
		
		for (int i = 0; i < mats.Length; i++)
		{
			matsNums.Add(mats[i], System.Convert.ToInt32(nus[i]));
		}
		winReward.data = matsNums;
		winReward.Open();
	}
	
    public void ShowHandBook(Dictionary<byte, object> parameters)
    {
        string newid = parameters[(byte)0].ToString();
        UIManager.instance.winHeroBook.Show(newid);
    }

	public void Response_MakeUp(Dictionary<byte,object> parameters)
	{
		string newid = parameters[(byte)0].ToString();
		string talkid = string.Empty;
		// Only these four ids have a dialogue key; any other id passes an empty key.
		if(newid == "Hero_LvZiLing1" || newid == "Hero_LvQiLing1")
		{
			talkid = "ui_ChangeHero_01";
		}
		else if(newid == "Hero_LvZiLing2" || newid == "Hero_LvQiLing2")
		{
			talkid = "ui_ChangeHero_02";
		}
		
		UIMissionChat cha = UIManager.instance.winMissionChat;
		cha.StartChat(UITextLib.Text(talkid), newid);
	}
    /// <summary>
    /// 购买物品
    /// </summary>
    /// <param name="itemid"></param>
    /// <param name="needNum"></param>
    /// <param name="storeid"></param>
	public void BuyItemIfNotEnough(string itemid, int needNum, string storeid, System.Action action)
	{
		// A missing item counts as 0. Example: 2 owned and 5 needed opens a purchase of 3. The
		// action runs only when enough is already owned.
		ClientAccount account = AccountSet.Instance.self;
        elnovik.Material tmpMaterial = null;
        int num = 0;
        if(account.materialsClone.ContainsKey(itemid))
        {
            account.materialsClone.TryGetValue(itemid, out tmpMaterial);
            num = tmpMaterial.num;
        }
		if(num >= needNum)
		{
			action();
		}
		else
		{
			BuyItem(storeid, needNum - num);
		}
	}
	
	public void BuyItem(string storeid, int num)
	{
		UIManager.instance.winBuyItem.Show(storeid, num);
	}
}
