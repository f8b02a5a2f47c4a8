using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using belratia.client;
using elnovik;
using elnovik.excel;
using cslib;

public class UICenterAffair : UIWindow
{
	public UIWindow winOrder;			//二级界面
	public UIAffairInfo winAffairInfo;	//二级界面：事务详细信息显示
	public UIHeroChatWindow winHeroChat;//二级界面：武将对话界面
	public UIDoAffairWindow winDoAffair;//二级界面：选择已有的事务
	public UIGrid gridRoot;			//武将列表
	public GameObject affairOrder;		//预制：事务武将项
	public UIMessageWindow winMes;		//提示界面
	public UILabel lbHeroCount;			//可派遣武将：{0}人
	public UIButton btRefreshAffairHero;//免费派遣
	public UIButton btGetAffairReward;	//领取奖励
	public UIButton btDoAffair;			//事务处置

	private GridItemBuffer<UIAffairOrder> affairOrderBuffer = new GridItemBuffer<UIAffairOrder>();

	private int currentIndex;			//选择派遣的索引
	private int _herosAffaired			//已派遣武将数量
	{
		get
		{
			// Counts every hero whose affaired flag is 1, whatever task it is on.
			return selfAccount.heroesClone.Where(h => h.Value.affaired == 1).ToList().Count;
		}
	}

	public int rankLimit;				//官阶要求
	public UILabel labGuide;			//提示
	public UILabel lbDepositUse;
	private ClientAccount selfAccount = AccountSet.Instance.self;
	private string currentAffairId;

	private DayAffair currentDayAffair;	//现有的事务武将

	protected override void OnOpen()
	{
		// Each handler added here is removed in OnClosed; without that, reopening the window would
		// add the handlers again.
		Client.instance.response [OperationCode.S2C.queryAffair].Event += RefreshAffair;
		Client.instance.response [OperationCode.S2C.freeHeroAffair].Event += FreeAffairHero_Event;
		gridRoot.SortByCustom += SortGrid;
	}

	protected override void OnClosed ()
	{
		Client.instance.response [OperationCode.S2C.queryAffair].Event -= RefreshAffair;
		Client.instance.response [OperationCode.S2C.freeHeroAffair].Event -= FreeAffairHero_Event;
		gridRoot.SortByCustom -= SortGrid;
	}

	#region // ui_center_affair
	// 刷新（主界面）信息；静态界面显示（官阶不足、次数不足等）
	public override void RefreshInfo()
	{
		// Free heroes are all heroes minus those with affaired == 1.
		lbHeroCount.text = string.Format(UITextLib.Text("ui_Prompt_HeroAffiair"), selfAccount.heroNum - _herosAffaired);
		btRefreshAffairHero.gameObject.SetActive(false);
		btGetAffairReward.gameObject.SetActive(false);
		lbDepositUse.text = selfAccount.deposit.ToString();

		// Below the rank limit only the message is shown; the hero list, task info and cost label
		// are not refreshed.
		if (AccountSet.Instance.self.rank < rankLimit)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_AffairLimit"));
			winMes.labMes.text = UITextLib.Text("ui_Prompt_AffairLimit");
			OpenChildWindow(winMes);
		}
		else
		{
			CloseAllChildWindow();
			RefreshAffairHero();
			RefreshAffairInfo();
			RefreshGuideInfo();
			//计算派遣消耗
			CalcParam refreshHeroParam = _ExcelSet.Instance.calcParam.Items["RefreshHero"];
			int heroAffairCount = AccountSet.Instance.current.heroesClone.Values.Where(h => h.affaired == 1).Count();
			// Busy heroes times the first RefreshHero factor; the cast drops any fraction. For
			// example, 3 busy heroes with a factor of 20 cost 60.
			int cost = (int)(heroAffairCount * refreshHeroParam[0]);
			lbDepositUse.text = string.Format("{0}/{1}", cost, selfAccount.deposit);
		}
	}

	// 刷新事务武将
	private void RefreshAffairHero()
	{
		btRefreshAffairHero.gameObject.SetActive(false);
		btGetAffairReward.gameObject.SetActive(false);

		// These two states are checked before any dispatch count, so a due or finished reward
		// hides the hero list.
		if (selfAccount.affairTimes == 0)//需要奖励了
		{
			btGetAffairReward.gameObject.SetActive(true);
			winMes.labMes.text = UITextLib.Text("ui_Prompt_Affair_NoReward");
			OpenChildWindow(winMes);
		}
		else if (selfAccount.affairTimes == -1)//次数满了
		{
			btGetAffairReward.gameObject.SetActive(false);
			winMes.labMes.text = UITextLib.Text("ui_Prompt_Affair_Complete");
			OpenChildWindow(winMes);
		}
		else
		{
			if (selfAccount.dayAffairs.Count > 2)//已经派遣了3次，要求领奖
			{
				CloseChildWindow(winOrder);
				winMes.labMes.text = UITextLib.Text("ui_Prompt_AffairFull");
				OpenChildWindow(winMes);
			}
			else if (selfAccount.heroNum == _herosAffaired)//没有可派遣的武将
			{
				CloseChildWindow(winOrder);
				// If every busy hero is on one of today's tasks, the slots are used up. Otherwise
				// some heroes are busy for another reason, so the paid swap is offered.
				if(_herosAffaired == selfAccount.dayAffairs.Count)
				{
					winMes.labMes.text = UITextLib.Text("ui_Prompt_AffairFull");
				}
				else
				{
					winMes.labMes.text = UITextLib.Text("ui_Prompt_NoAffairHero");
					btRefreshAffairHero.gameObject.SetActive(true);//刷新
				}
				OpenChildWindow(winMes);
			}
			else if (selfAccount.dayAffairs.Count <= 2 && selfAccount.heroNum > _herosAffaired)
			{
				OpenChildWindow(winOrder);

				affairOrderBuffer.BeginFill(gridRoot, affairOrder);

				foreach(var v in selfAccount.heroesClone)
				{
					// One item per hero, busy ones included.
					var ele = affairOrderBuffer.Pick();
					ele.Refresh(v.Value as ClientHero);
				}
				affairOrderBuffer.EndFill();
			}
		}
	}

	/// <summary>
	/// Groups the day's tasks by type and keeps the type with the most tasks, with its summed stars
	/// and task count.
	/// </summary>
	internal class SelectItem
	{
		public int affairType;
		public int Stars;
		public int count;

		public static SelectItem Select(Dictionary<int, DayAffair> dayAffairs)
		{
			//对事务按类型进行分类
			Dictionary<int, List<DayAffair>> selDayAffairs = new Dictionary<int, List<DayAffair>>(20);
			foreach(var v in dayAffairs.Values)
			{
				//存在则添加
				if(selDayAffairs.ContainsKey(v.AffairType))
				{
					selDayAffairs[v.AffairType].Add(v);
				}
				else//不存在则创建新的
				{
					List<DayAffair> list = new List<DayAffair>();
					list.Add(v);
					selDayAffairs[v.AffairType] = list;
				}
			}

			List<SelectItem> selItems = new List<SelectItem>();
			foreach(var kvPair in selDayAffairs)
			{
				SelectItem item = new SelectItem();
				item.affairType = kvPair.Key;
				item.Stars = Sum(kvPair.Value);
				item.count = kvPair.Value.Count;
				selItems.Add(item);
			}

			//按数量降序排列
			selItems.Sort(new SelectItemCompare());
			// Null when dayAffairs is empty.
			return selItems.FirstOrDefault();
		}

		public static int Sum(List<DayAffair> list)
		{
			int num = 0;
			foreach(var v in list)
			{
				num += v.Star;
			}

			return num;
		}
	}

	// 类对象间的大小比较
	internal class SelectItemCompare : IComparer<SelectItem>
	{
		public int Compare(SelectItem x, SelectItem y)     
		{   
			if (x.count > y.count)    
			{     
				return -1;   
			}   
			if (x.count == y.count)    
			{     
				return 0;   
			}    
			else   
			{     
				return 1;   
			}  
		}
	}

	// 刷新事务的详细信息
	private void RefreshAffairInfo()
	{
		btDoAffair.gameObject.SetActive(true);

		// Reset first so an empty dayAffairs leaves no stale id; isEnoughToDo then refuses an
		// empty id.
		currentIndex = 0;
		currentAffairId = string.Empty;
		winAffairInfo.affair = null;
		DayAffair firstDayAffair = null;
		if(selfAccount.dayAffairs.Count > 0)
		{
			// The loop keeps overwriting both values, so after it they hold the last pair the
			// enumeration yields.
			foreach(var v in selfAccount.dayAffairs)
			{
				currentIndex = v.Key;
				firstDayAffair = v.Value;
			}
			Affair thisAffair = null;
				// Select only returns null for an empty dictionary; the Count check above rules
				// that out here.
				SelectItem selItem = SelectItem.Select(selfAccount.dayAffairs);
				// With two or more tasks of one type, the row is looked up by that type and the
				// summed stars of the group. For example, type 3 tasks of 1 and 2 stars look for a
				// 3-star type 3 row. Otherwise the single task's own type and star are used.
				if(selItem.count >=2)
				{
					foreach(var v in _ExcelSet.Instance.affair.Items.Values)
					{
						if(v.type == selItem.affairType && v.star == selItem.Stars)
						{
							thisAffair = v;
						}
					}
				}
				else
				{
					foreach(var v in _ExcelSet.Instance.affair.Items.Values)
					{
						if(v.type == firstDayAffair.AffairType && v.star == firstDayAffair.Star)
						{
							thisAffair = v;
						}
					}
				}
			currentAffairId = thisAffair.id;
			winAffairInfo.affair = thisAffair;
		}
		else
		{
			winAffairInfo.affair = null;
		}
		OpenChildWindow(winAffairInfo,true);
	}

	private void RefreshGuideInfo()
	{
		if(selfAccount.affairTimes == 0)
		{
			labGuide.text = UITextLib.Text("ui_AffairGuide_4");
		}
		else if(selfAccount.affairTimes == -1)
		{
			labGuide.text = UITextLib.Text("ui_AffairGuide_5");
		}
		else
		{
			// Only counts 0 to 3 set the guide; any other count leaves the previous text.
			switch(selfAccount.dayAffairs.Count)
			{
			case 0:
				labGuide.text = UITextLib.Text("ui_AffairGuide_1");
				break;
			case 1:
			case 2:
				labGuide.text = UITextLib.Text("ui_AffairGuide_2");
				break;
			case 3:
				labGuide.text = UITextLib.Text("ui_AffairGuide_3");
				break;
			}
		}
	}

	// 判断资源是否足够进行派遣
	public void OnClick_OpenDoAffairWindow()
	{
		if(isEnoughToDo())
		{
			CloseAllChildWindow();
			winDoAffair.affaird = currentAffairId;
			OpenChildWindow(winDoAffair);
		}
	}

	// 是否满足派遣需求
	private bool isEnoughToDo()
	{
		if(!string.IsNullOrEmpty(currentAffairId))
		{
			Affair currentAffair = _ExcelSet.Instance.affair.Items[currentAffairId];
			if(currentAffair != null)
			{
				MaterialGroup materialItems = _ExcelSet.Instance.materialGroup.Items[currentAffair.materialGroupUse];

				// Each task type checks exactly one resource, and only the first matching branch
				// runs; ABILITY and POPULATION check money, KNOWLEDGE food and CANCEL wood.
				if( currentAffair.type == (int)Affair.AffairType.action && selfAccount.actionPower < materialItems.action)
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoAction"));
					return false;
				}
				else if( currentAffair.type == (int)Affair.AffairType.food && selfAccount.food < materialItems.food)
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoFood"));
					return false;
				}
				else if( currentAffair.type == (int)Affair.AffairType.money && selfAccount.money < materialItems.money)
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoMoney"));
					return false;
				}
				else if( currentAffair.type == (int)Affair.AffairType.prestige && selfAccount.prestigeExp < materialItems.prestigeExp)
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoPrestige"));
					return false;
				}
				else if( currentAffair.type == (int)Affair.AffairType.ability && selfAccount.money < materialItems.money)
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoMoney"));
					return false;
				}
				else if( currentAffair.type == (int)Affair.AffairType.population && selfAccount.money < materialItems.money)
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoMoney"));
					return false;
				}
				else if( currentAffair.type == (int)Affair.AffairType.knowledge && selfAccount.food < materialItems.food)
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoFood"));
					return false;
				}
				else if( currentAffair.type == (int)Affair.AffairType.cancel && selfAccount.wood < materialItems.wood)
				{
					UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoWood"));
					return false;
				}
				return true;
			}
			else
			{
				UIMessage.instance.SendMes("奖励包为null");
				return false;
			}
		}
		else
		{
			UIMessage.instance.SendMes("当前奖励包ID为空");
			return false;
		}
	}

	// 接收服务器返回的请求事务信息
	// affair:1;heroExcelId:tds1;type:1;heroIndex:1;star:1
	public void RefreshAffair(Dictionary<byte,object> parameters)
	{
		//排除服务器错误的返回；返回码之后依次为武将、类型、序号、星级
		OperationCode.S2CAffair rc = (OperationCode.S2CAffair)(int)parameters[(byte)0];
		// Any other return code is ignored and leaves the screen as it was.
		if(rc == OperationCode.S2CAffair.success)
		{
			string heroExcelId = parameters[(byte)1].ToString();
			int affairType = (int)parameters[(byte)2];
			int heroIndex =  (int)parameters[(byte)3];
			int star = (int)parameters[(byte)4];
			//防止数据失效，与服务器保持同步
			UIMessage.instance.SendMes(string.Format(UITextLib.Text("ui_Prompt_AskAffair"), heroIndex + 1));
			currentDayAffair = new DayAffair();
			currentDayAffair.HeroExcelID = heroExcelId;
			currentDayAffair.Star = star;
			currentDayAffair.AffairType = affairType;
			currentDayAffair.HeroIndex = heroIndex;
			currentDayAffair.CreateTime = DateTime.Now; //同步
			currentDayAffair.Account = (int)selfAccount.id;
			currentDayAffair.AffairDay = DateTime.Now.Date;

			// At most one table row may match a type and star; SingleOrDefault throws if two do.
			Affair affair = _ExcelSet.Instance.affair.Items.Values.ToList().SingleOrDefault(a => a.type == affairType && a.star == star);

			//打开对话界面
			CloseAllChildWindow();
			winHeroChat.SetChat(heroExcelId, string.Format(UITextLib.Text(affair.descriptionEnd), affair.star));
			OpenChildWindow(winHeroChat);
			// Kept so the dispatch window opens on the task just offered.
			currentAffairId = affair.id;//记录
		}
	}

	// 重拉所有请求武将并替换正在闲置的武将
	public void spHeroFree_Click()
	{
		CalcParam refreshHeroParam = _ExcelSet.Instance.calcParam.Items["RefreshHero"];
		int heroAffairCount = selfAccount.heroesClone.Values.Where(h => h.affaired == 1).Count();
		// Same cost as shown in RefreshInfo; the request is sent only if deposit covers it.
		int cost = (int)(heroAffairCount * refreshHeroParam[0]);

		if(selfAccount.deposit >= cost)
		{
			//发送替换请求，并随机替换武将
			Dictionary<byte,object> p = new Dictionary<byte, object>();
			// Sends the HeroExcelIDs of today's tasks joined by commas; with no tasks this is an
			// empty string.
			p[(byte)OperationCode.P.PLAYER_STRING] = string.Join(",", selfAccount.dayAffairs.Select(h=> h.Value.HeroExcelID).ToArray());
			Client.instance.SendRequest((byte)OperationCode.C2S.freeHeroAffair, p);
		}
		else
		{
			UIMessage.instance.SendMes("需要" + cost + "元宝");
		}
	}

	public void OnClick_AdoptAffair()
	{
		if(currentDayAffair != null)
		{
			// Keyed by HeroIndex, so a new offer for the same index replaces the earlier one.
			selfAccount.dayAffairs[currentDayAffair.HeroIndex] = currentDayAffair;

			Affair affair;
			// Same rule as RefreshAffairInfo: a type held by two or more tasks picks the row by
			// summed stars.
			SelectItem maxHero = SelectItem.Select(selfAccount.dayAffairs);
			if(maxHero.count >= 2)
			{
				affair = _ExcelSet.Instance.affair.Items.Values.ToList().SingleOrDefault(a => a.type == maxHero.affairType && a.star == maxHero.Stars);
			}
			else
			{
				affair = _ExcelSet.Instance.affair.Items.Values.ToList().SingleOrDefault(a => a.type == currentDayAffair.AffairType && a.star == currentDayAffair.Star);
			}
			currentAffairId = affair.id; //记录索引

			//向服务器请求同意事务
			Dictionary<byte,object> parameters = new Dictionary<byte, object>();
			parameters[(byte)OperationCode.P.PLAYER_STRING] = currentDayAffair.HeroExcelID;
			parameters[(byte)OperationCode.P.PLAYER_INT1] = currentDayAffair.AffairType;
			parameters[(byte)OperationCode.P.PLAYER_INT2] = currentDayAffair.HeroIndex;
			parameters[(byte)OperationCode.P.PLAYER_INT3] = currentDayAffair.Star;
			Client.instance.SendRequest((byte)OperationCode.C2S.queryAffairConfirm, parameters);
			//更新界面
			RefreshInfo();
		}
	}

	// 拒绝事务
	public void OnClick_RejectAffair()
	{
		//更新界面
		RefreshInfo();
	}
	#endregion

	#region // ui_get_affair_Reward
	public void OnClick_GetReward()
	{
		selfAccount.QueryFullAffairReward();

		// Leaves this screen right after asking for the reward.
		SceneBase.instance.BackUI();
	}
	#endregion

	//事务派遣的武将定时结束
	public void FreeAffairHero_Event(Dictionary<byte,object> parameters)
	{
		RefreshInfo();
	}

	#region // ui_Prompt_AffairReward_Exp
	public string GetProperties(string rewardPack)
	{
		string prompt = string.Empty;

		// Unknown or empty pack ids give an empty string.
		if(!string.IsNullOrEmpty(rewardPack) && _ExcelSet.Instance.materialGroup.Items.ContainsKey(rewardPack))
		{
			MaterialGroup materialGroup = _ExcelSet.Instance.materialGroup.Items[rewardPack];

			if(materialGroup.money != 0)//金钱
			{
				prompt += materialGroup.money + "金钱";
			}
			if(materialGroup.food != 0)//粮草
			{
				prompt += materialGroup.food + "粮草";
			}
			if(materialGroup.wood != 0)//木头
			{
				prompt += materialGroup.wood + "木头";
			}
			if(materialGroup.deposit != 0)//元宝
			{
				prompt += materialGroup.deposit + "元宝";
			}
			if(materialGroup.accountExp != 0)//君主经验
			{
				prompt += materialGroup.accountExp + "君主经验";
			}
			if(materialGroup.prestigeExp != 0)//声望
			{
				prompt += materialGroup.prestigeExp + "声望";
			}
			if(materialGroup.action != 0)//行动力
			{
				prompt += materialGroup.action + "行动力";
			}
			if(materialGroup.prosperity != 0)//繁荣度
			{
				prompt += materialGroup.prosperity + "繁荣度";
			}
			if(materialGroup.loyalty != 0)//民忠
			{
				prompt += materialGroup.loyalty + "民忠";
			}
			// Items are appended as name×count after the plain resources, with no separator.
			for(int i = 0;i < materialGroup.items.Count;i++)//其他物品,装备，兵装。。
			{
				elnovik.excel.Material material = _ExcelSet.Instance.material.Items[materialGroup.items[i].material];
				prompt += UITextLib.Text(material.name) + "×" + materialGroup.items[i].num;
			}
		}

		return prompt;
	}
	#endregion

	private int CalcCost(UIAffairOrder ele)
	{
		// Quality outweighs level below 100. For example, level 35 with quality 4 gives 435.
		int cost = ele.thisHero.level;
		cost += ele.thisHero.template.quality * 100;

		return cost;
	}
	private void SortGrid(List<Transform> list)
	{
		// Highest cost first; equal costs order by object name ascending, and null entries compare
		// as equal.
		list.Sort(delegate(Transform t1, Transform t2)
		          {
			if(t1 == null) return 0;
			if(t2 == null) return 0;
			UIAffairOrder ele1 = t1.GetComponent<UIAffairOrder>();
			UIAffairOrder ele2 = t2.GetComponent<UIAffairOrder>();
			
			int cost1 = CalcCost(ele1);
			int cost2 = CalcCost(ele2);
			if(cost1 > cost2) return -1;
			if(cost1 == cost2) return string.Compare(ele1.name, ele2.name);
			return 1;
		});
	}
}
