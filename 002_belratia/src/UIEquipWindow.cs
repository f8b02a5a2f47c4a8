using UnityEngine;
using System.Collections.Generic;
using cslib;
using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;

//————装备界面
public class UIEquipWindow : UIWindow
{
    //装备类型
    public static Equip.Type currentEquipType = Equip.Type.weapon;

   
    //当前选中节点
    public UIEquipNode curSelectedNode;


	//英雄头像
	public UISprite icoHero;
    //英雄名称
    public UILabel labHeroName;

    //装备信息
    public UIEquipInfo winEquipInfo;
    //英雄选择界面
    public UIWindow winHeroList;
	public UIEquipNotice winEpNotice;
    public UIEquipNoticeBreak winEpNoticeBreak;
    //按钮组
    public UIButton btWeapon;
    public UIButton btHelmet;
    public UIButton btLoricae;
    public UIButton btSeal;
	public UIButton btKnowledge;
    
    //装备按钮父节点
    public UIGrid grid;
	//预设
	public GameObject prefabItem;

	public UIEquipNode[] uiEquipNodes;
    //账户

    private ClientAccount account;
	//缓存
	private GridItemBuffer<UIHeroList> itemBuffer 
			= new GridItemBuffer<UIHeroList>();
    //当前装备
    private UIButton _btCurrent;
    //有效性
    private bool valid = true;
    //英雄
    private ClientHero _hero;
    /// <summary>
    /// The setter moves the equip handlers from the old hero to the new one, so each event reaches
    /// this window once. Assigning the same hero again detaches and reattaches them.
    /// </summary>
    public ClientHero hero {
		get { 
			return _hero; 
		}
		set {
			// 注销事件
			if (_hero != null) {
				_hero.equipSelectEvent -= OnEquipSelected;
				_hero.equipUpgradeEvent -= OnEquipUpgraded;
			}
			// 赋值
			_hero = value;
			if (_hero != null) {
				// 绑定装备事件
				_hero.equipSelectEvent += OnEquipSelected;
				_hero.equipUpgradeEvent += OnEquipUpgraded;
                if (state == State.Opened)
                    RefreshInfo();
			}
		}
	}

    private void OnEquipSelected(elnovik.EquipTree tree, int selected)
    {
		// A new selection closes any open upgrade notice.
		if (winEpNotice.state == State.Opened)
			winEpNotice.Close();
        RefreshInfo();
    }

    private void OnEquipUpgraded(EquipNode node, int oldLevel)
    {
        // Upgrades that arrive while the window is not open are ignored.
        if (state != State.Opened)
            return;
		// The notice copies the use button's state before it opens.
		winEpNotice.showEquipButton = winEquipInfo.btnUse.activeSelf;
		winEpNotice.equipNode = node;
		// The notice opens only for a level above 0; the window refreshes either way.
		if (node.level > 0)
			OpenChildWindow(winEpNotice);
        
		RefreshInfo();
	}

    protected override void OnOpen()
	{
		account = AccountSet.Instance.self;
		// The tab resets to Weapon on every open. The field is static, so all instances share it.
		currentEquipType = Equip.Type.weapon;
		
		// 填充英雄button
		itemBuffer.BeginFill(grid, prefabItem);
		foreach (KeyValuePair<string, elnovik.Hero> pair in account.heroesClone)
		{
			UIHeroList item = itemBuffer.Pick();
			item.hero = pair.Value as ClientHero;
            item.winParent = this;
		}
		itemBuffer.EndFill();
		
		// 绑定事件
		grid.SortByCustom += SortGrid;
	}

	public override void RefreshInfo()
	{
        // 避免为null
        if (hero == null) {
            // With no hero chosen, the account's leading role is shown.
            hero = account.FindHero(account.leadingRole) as ClientHero;
        }

		// 刷新头像
		icoHero.spriteName = hero.template.prefab;
        labHeroName.text = ClientHero.GetHeroName(hero as elnovik.Hero);

        // 计算有效性

        bool newValid = hero.equips != null && hero.equips.ContainsKey(currentEquipType);
        if (newValid != valid)
        {
            foreach(var tmp in uiEquipNodes)
                NGUITools.SetActive(tmp.gameObject, newValid);
            valid = newValid;
        }

        if (!newValid)
            return;

		// 获取装备
		elnovik.EquipTree tree = hero.equips[currentEquipType];
        // uiEquipNodes needs at least as many entries as the tree has nodes.
        for (int i = 0; i < tree.nodes.Length; i++)
        {
            uiEquipNodes[i].index = i;
            uiEquipNodes[i].winEquip = this;
            uiEquipNodes[i].RefreshInfo(tree);
        }
        // -1 means nothing is selected; the first node is selected then.
        int temp=tree.selected==-1?0:tree.selected;

        uiEquipNodes[temp].OnSelected();


        if (winEquipInfo.state == State.Opened) 
			winEquipInfo.RefreshInfo();

		// Re-enables the previous tab before disabling the current one, so only the active tab is
		// unclickable.
		if (_btCurrent != null) _btCurrent.isEnabled = true;
		switch (currentEquipType) {
		case Equip.Type.weapon:
			btWeapon.isEnabled = false;_btCurrent = btWeapon;break;
		case Equip.Type.loricae:
			btLoricae.isEnabled = false;_btCurrent = btLoricae;break;
		case Equip.Type.seal:
			btSeal.isEnabled = false;_btCurrent = btSeal;break;
		case Equip.Type.helmet:
			btHelmet.isEnabled = false;_btCurrent = btHelmet;break;
        case Equip.Type.knowledge:
            btKnowledge.isEnabled = false; _btCurrent = btKnowledge; break;
        default:
			break;
		}
	}

    protected override void OnOpened()
	{
		// 打开英雄界面
		OpenChildWindow(winHeroList);
        // The hero is assigned again now that the state is Opened, so the setter rebinds the
        // handlers that OnClosed removed and refreshes.
        hero = hero;
	}

    private void OnClick_SelectEquipTree(GameObject sender)
	{
		// 判断装备标签
		if (sender == btWeapon.gameObject)
			currentEquipType = Equip.Type.weapon;
		else if (sender == btHelmet.gameObject)
			currentEquipType = Equip.Type.helmet;
		else if (sender == btLoricae.gameObject)
			currentEquipType = Equip.Type.loricae;
		else if (sender == btSeal.gameObject)
			currentEquipType = Equip.Type.seal;
		else if (sender == btKnowledge.gameObject)
            currentEquipType = Equip.Type.knowledge;
        // 关闭旧选中
        if (curSelectedNode != null){
            curSelectedNode.CancleSelected();
            curSelectedNode = null;
        }

        RefreshInfo();
	}
	
    //显示选中装备信息
	public void OpenEquipInfo(int index)
	{
		winEquipInfo.equipType = currentEquipType;
		winEquipInfo.index = index;

		if (winEquipInfo.state == State.Closed)
			OpenChildWindow(winEquipInfo);
        else
            winEquipInfo.RefreshInfo();
    }

    protected override void OnClose()
	{
		// 开启装备按钮
		if (_btCurrent != null) _btCurrent.isEnabled = true;
		_btCurrent = null;
	}
	
	protected override void OnClosed()
	{
		// 清除事件
		grid.SortByCustom -= SortGrid;
		// The setter only swaps handlers, so they are removed here to release the hero when the
		// window closes.
		if (hero != null) {
			hero.equipSelectEvent -= OnEquipSelected;
			hero.equipUpgradeEvent -= OnEquipUpgraded;
		}
	}

    private void OnClick_OpenHeroList(GameObject sender)
	{
		// 添加点击声音
		UIMessage.SelectedShow(sender);
		// 打开列表
		OpenChildWindow(winHeroList);
	}

    /// <summary>
    /// 选择已显示界面上的英雄
    /// </summary>
    /// <param name="element"></param>
    public override void OnSelectElement(object element)
	{
		hero = element as ClientHero;
		RefreshInfo();
	}
	
	/// <summary>
	/// Quality outweighs level while level stays below 100, e.g. quality 3 at level 45 gives 345.
	/// </summary>
	private int CalcCost(UIHeroList ele)
	{
		int cost = ele.hero.level;
        cost += ele.hero.template.quality * 100;
		return cost;
	}
	
	/// <summary>
	/// Sorts heroes by cost, highest first; equal costs fall back to ascending name order. A null
	/// entry compares as equal.
	/// </summary>
	private void SortGrid(List<Transform> list)
	{
		// 排序Hero列表
		list.Sort((t1, t2) =>
		          {
			if (t1 == null) return 0;
			if (t2 == null) return 0;
			
			UIHeroList h1 = t1.GetComponent<UIHeroList>();
			UIHeroList h2 = t2.GetComponent<UIHeroList>();
			
			int cost1 = CalcCost(h1);
			int cost2 = CalcCost(h2);
			
			// 小于
			if (cost1 > cost2) 
				return -1;
			// 等于
			else if (cost1 == cost2)
				return string.Compare(h1.name, h2.name);
			// 大于
			else
				return 1;
		});
	}

}
