using UnityEngine;
using System;
using System.Collections.Generic;
using cslib;
using belratia;
using belratia.client;
using elnovik;
using Account = elnovik.Account;

/// <summary>
/// Store window: lists the items whose tag equals displayType and shows the account balances.
/// Handlers added in OnOpen are removed in OnClosed.
/// </summary>
public class UIStoreWindow : UIWindow
{
	public UIGrid grid;
	public GameObject packPrefab;
	public BelratiaDraggablePanel draggablePanel;
	public UIButton btOpreate;
	public GameObject btVip;
	
	public UILabel labLeftTimes;
	
	public UILabel lbDeposit;
	public UILabel lbPrestige;
	public UILabel lbScore;
	public UILabel lbMoney;
    
    public UISprite icoitem;
	public UIWindow winConfirm;
	
	public UILabel lbSpend;
	public UILabel lbGet;
	
	public UILabel labDesc;
	
	
	public UIButton btnConfirm;
	
	public int displayType = 1;
	UIStoreElement selected;
	
	ClientAccount selfAccount
	{
		get{ return AccountSet.Instance.self; }
	}
	
	/// <summary>
	/// Each subscription here must be undone in OnClosed, or a closed window keeps getting store
	/// and account events.
	/// </summary>
	protected override void OnOpen()
	{
		StoreHelper.Instance.itemEvent += OnStoreItemEvent;
		selfAccount.attributes.changedEvent += OnAccountChanged;
	}
	
	protected override void OnClosed ()
	{
		StoreHelper.Instance.itemEvent -= OnStoreItemEvent;
		selfAccount.attributes.changedEvent -= OnAccountChanged;
	}
	
	/// <summary>
	/// Raises the store event event.
	/// </summary>
	/// <param name="item">Item.</param>
	void OnStoreItemEvent(StoreHelper.Item item)
	{
		// Items of other categories are ignored; a matching item is appended to the grid without
		// refilling it.
		if(item.tag == displayType)
		{
			Debug.Log("OnStoreItemEvent");
			itemBuffer.BeginAppend(grid, packPrefab);
            UIStoreElement spe = itemBuffer.Pick();
            SetItemData(spe, item);
            itemBuffer.EndAppend();
            
            RefreshSelected();
            RefreshInfo();
		}
	}
	
	/// <summary>
	/// Only the balance and VIP keys cause a refresh; other synced keys are ignored.
	/// </summary>
	void OnAccountChanged(cslib.Attributes attributes, byte key, object oldValue, object newValue)
	{
		switch((Account.SyncKey)key) 
		{
		case Account.SyncKey.deposit:
		case Account.SyncKey.prestigeExp:
		case Account.SyncKey.score:
		case Account.SyncKey.money:
		case Account.SyncKey.vip:
			RefreshInfo();
			break;
		}
	}
	
	public override void RefreshInfo ()
	{
		lbDeposit.text = selfAccount.deposit.ToString();
		lbPrestige.text = selfAccount.prestigeExp.ToString();
		lbScore.text = selfAccount.score.ToString();
		lbMoney.text = selfAccount.money.ToString();
        // Until the store has been queried, the grid is cleared and a query is issued instead of a
        // fill.
        if (StoreHelper.Instance.queried)
        {
            // The fill picks one element per item of the current category.
            itemBuffer.BeginFill(grid, packPrefab);
            foreach (StoreHelper.Item item in StoreHelper.Instance.items)
            {
                if(item.tag == displayType) 
                {
                    UIStoreElement spe = itemBuffer.Pick();
                    SetItemData(spe, item);
                }
            }
            itemBuffer.EndFill();
        }
        else 
        {
            itemBuffer.Clear();
            StoreHelper.Instance.QueryStore();
        }
        
         RefreshSelected();
    }
    
    void RefreshSelected()
    {
        if(selected == null)
		{
			labDesc.text = string.Empty;
			btOpreate.gameObject.SetActive(false);
			labLeftTimes.text = string.Empty;
		}
		else
		{
			labDesc.text = UITextLib.Text(selected.item.description);
			btOpreate.gameObject.SetActive(true);
			
			// A timesLimit of zero or less means unlimited, so no count is shown. For example, 3
			// bought of a limit of 3 shows "3/3" with the bought count in red.
			if(selected.item.timesLimit > 0) 
			{
				if(selected.item.boughtTimes >= selected.item.timesLimit) 
				{
					labLeftTimes.text = string.Format("[ff0000]{0}[ffffff]/{1}", selected.item.boughtTimes, selected.item.timesLimit.ToString());
				}
				else 
				{
					labLeftTimes.text = string.Format("{0}/{1}", selected.item.boughtTimes, selected.item.timesLimit.ToString());
				}
			}
			else 
			{
				labLeftTimes.text = string.Empty;
			}

			// The VIP button is shown only for productType 1.
			btVip.SetActive(selected.item.productType == 1);
		}
        
    }
	
	void SetItemData(UIStoreElement spe, StoreHelper.Item item)
	{	
		// All elements share the grid as their radio root, so checking one unchecks the others.
		spe.checkBox.radioButtonRoot = grid.gameObject.transform;
        spe.winStoreWin = this;
        spe.Show(item);
	}
	
	/// <summary>
	/// Checks run in order: VIP level, purchase limit, then currency. The first failing check shows
	/// its message and stops. An unknown spendType returns without a message.
	/// </summary>
	void OnClick_Operate(object sender)
	{
		//1. 检查Vip等级
		if(selfAccount.vip < selected.item.vipNeed)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Store_NeedVipLv"));
			return;
		}
		
		//2. 检查兑换次数
		if(selected.item.timesLimit > 0 && selected.item.boughtTimes >= selected.item.timesLimit)
		{
			UIMessage.instance.SendMes(UITextLib.Text("ui_Store_TimeLimit"));
			return;
		}
		
		// spendType 1 compares prestige exp and 2 compares money against oriPrice; 3 and 4 test
		// NeedCurrency instead.
		switch(selected.item.spendType)
		{
		case 1:
			if(selfAccount.prestigeExp < selected.item.oriPrice)
			{
				UIMessage.instance.SendMes(UITextLib.Text("ui_Store_NeedPrestigeExp"));
				return;
			}
			break;
		case 2:
			if(selfAccount.money < selected.item.oriPrice)
			{
				UIMessage.instance.SendMes(UITextLib.Text("ui_Store_NeedMoney"));
				return;
			}
			break;
		case 3:
			if(!selected.item.NeedCurrency)
			{
				UIMessage.instance.SendMes(UITextLib.Text("ui_Store_NeedDeposit"));
				return;
			}
			break;
		case 4:
			if(!selected.item.NeedCurrency)
			{
				UIMessage.instance.SendMes(UITextLib.Text("ui_Store_NeedScore"));
				return;
			}
			break;
		default:
			return ;
		}
		
		if(selected == null) 
		{
			return ;
		}
		
		// With a discount, the lower of oriPrice and price is shown. For example, oriPrice 100 and
		// price 80 shows 80.
		if(selected.item.discount)
		{
			lbSpend.text = Mathf.Min(selected.item.oriPrice, selected.item.price) + selected.item.SpendTypeString;
		}
		else
		{
			lbSpend.text = selected.item.oriPrice + selected.item.SpendTypeString;
		}
        
		lbGet.text = UITextLib.Text(selected.item.name);
		
		icoitem.spriteName = selected.item.iconFront;

        UIMessage.instance.BuyItem(selected.item.key, 1);
    }
	
	/// <summary>
	/// A param that is not a UIStoreElement clears the selection and skips the refresh.
	/// </summary>
	public void OnPackSelected(object param)
	{
		selected = param as UIStoreElement;
		if(selected != null)
		{
            RefreshInfo();
        }
	}
	
	public void ConfirmOk()
	{
		// The button is disabled first, even when nothing is selected, so repeated taps send no
		// further requests.
		btnConfirm.isEnabled = false;
		if(selected == null) 
		return;
		// The local bought count is raised before the request is sent, so the limit label updates
		// at once.
		selected.item.boughtTimes++;
		
		selected.RefreshInfo();
		
		// Key 0 holds the store operation, key 1 the item key, key 2 the value 1.
		Dictionary<byte, System.Object> param = new Dictionary<byte, System.Object>();
		param[(byte)0] = OperationCode.C2SStore.buy;
		param[(byte)1] = selected.item.key;
		param[(byte)2] = 1;
		
		Client.instance.SendRequest((byte)OperationCode.C2S.store, param);
		
		CloseChildWindow(winConfirm);
	}
	
	public void ConfirmCancle()
	{
		lbSpend.text = string.Empty;
		lbGet.text = string.Empty;
		CloseChildWindow(winConfirm);
	}
	
	/// <summary>
	/// Switching category drops the selection and springs the panel back to the origin before
	/// refilling.
	/// </summary>
	public void ChangeStoreType(GameObject go)
	{
		UIButtonMessageParam bp = go.GetComponent<UIButtonMessageParam>();
		displayType = bp.paramInt;
		if(selected != null)
		{
			selected.checkBox.isChecked = false;
			selected.OnActivate(false);
			selected = null;
		}
		SpringPanel.Begin(draggablePanel.gameObject, Vector3.zero, 6.28f);
		RefreshInfo();
	}
	public void OnClick_Charge(GameObject sender)
	{
		UIMessage.SelectedShow(sender);
		Client.instance.JavaRequest_GcShowCharge();
	}
    GridItemBuffer<UIStoreElement> itemBuffer = new GridItemBuffer<UIStoreElement>();
}
