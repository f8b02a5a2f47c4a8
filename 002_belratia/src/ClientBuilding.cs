using System;
using System.Collections.Generic; //for  List
using UnityEngine;
using elnovik;
using excel = elnovik.excel;

public class ClientBuilding : elnovik.Building
{
    public ClientBuilding(ClientAccount _owner, int _position) : base((Account)_owner, _position)
    {
        //订阅本building的state属性的变化
        this.attributes.initializedEvent += this.OnAttributesInitialized;
        this.attributes.changedEvent += this.OnAttributesChanged;
    }

    #region instance
    public GameObject gameObject
    {
        get;
        set;
    }

    public BuildingControler controller
    {
        get;
        private set;
    }

    public Type type;
    #endregion

    #region state
    /// <summary>
    /// building state window.
    /// </summary>
    private UIBuildingStateWindow _winState = null;
    public UIBuildingStateWindow winState
    {
        get
        {
            // The window is created on first read and only when the panel root exists; otherwise
            // this returns null. gameObject must already be set, because the window follows its
            // transform.
            if (_winState == null && UIPanelRoot.go != null)
            {
                _winState = NGUITools.AddChild(UIPanelRoot.go,
                                               PrefabManager.instance.Query("UI/uiBuildingState")
                                              ).GetComponent<UIBuildingStateWindow>();
                _winState.gameObject.SetActive(true);
                _winState.thisBuilding = this;
                _winState.follow.target = this.gameObject.transform;
            }               
            return _winState;
        }
    }

    public float maxStateTime //when state is Build, Work or Established
    {
        get;
        private set;
    }

	public ClientAccount owner
	{
		get{return base.owner as ClientAccount;}
	}
	
	//attributes初始化 建筑处在正确的状态时: 比如种田还在农田中 如果曾经修建过的话
    private void OnAttributesInitialized(cslib.Attributes attributes, byte key, object oldValue, object newValue)
    {
        switch(key)
        {
            case 3: //state
                OnStateChanged((State)oldValue, (State)newValue);
                break;
        }
    }

    private void OnAttributesChanged(cslib.Attributes attributes, byte key, object oldValue, object newValue)
    {
        switch(key)
        {
            case 3: //state
                OnStateChanged((State)oldValue, (State)newValue);
                break;
        }
    }

    /// <summary>
    /// BUILD takes the template's build time and WORK or ESTABLISHED take the current product's
    /// time; any other state resets progress to 0 of 1.
    /// </summary>
    private void OnStateChanged(State oldState, State newState)
    {
        switch (newState)
        {
            case State.BUILD:
                maxStateTime = template.buildTime;
                break;
            case State.WORK:
            case State.ESTABLISHED:
                excel.Product p = elnovik.excel._ExcelSet.Instance.product.Items[product];//product = building.product.
                maxStateTime = p.time;
                break;
            default:
                stateTime = 0f;
                maxStateTime = 1f;
                break;
        }
    }
    #endregion


    #region public Methods

    //建筑已经建造完成后
    public void CreateInstance()
    {
        GameObject buildingPosisions = GameObject.Find("buildingPosisions");
        Transform buildingPoint = buildingPosisions.transform.FindChild(this.position + "");

        // The old instance is destroyed before the prefab lookup, so a missing prefab leaves no
        // instance and keeps the old controller and type.
        if (this.gameObject != null)
            GameObject.DestroyObject(this.gameObject);

        //主城和升级过的建筑没有prefab
        GameObject building = PrefabManager.instance.Query("Building/" + this.template.unityPrefab);
        if (building == null)
            return;
        this.gameObject =
          (GameObject)GameObject.Instantiate(building, buildingPoint.position, building.transform.rotation);

        if (this.gameObject == null)
            return;

        this.controller = this.gameObject.GetComponent<BuildingControler>();
        this.controller.thisBuilding = this;
        type = this.template.type;

        // An existing state window is moved to follow the new object.
        if (this._winState != null)
        {
            this._winState.follow.target = this.gameObject.transform;
        }
        
        //如果对象正在被控制，就需要取消控制
        if (BuildingControler.currentSelected == this)
            controller.CancleSelected();
    }

    public void DestroyInstance()
    {
        //主城和升级过的建筑没有prefab
        GameObject.DestroyObject(gameObject);

        if (this._winState != null)
        {
            GameObject.Destroy(this._winState.gameObject);
        }
    }

	//=== 发送建筑系统请求 客户端包提供方法
	public void RequestBuild(string id)//建造
	{
		// Every building request sends the position in key 0 and the subcode in key 1; further
		// keys depend on the subcode.
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[0] = position;
		parameters[1] = (int)OperationCode.C2SBuilding.Build;
		parameters[2] = id;
		Client.instance.SendRequest((byte)OperationCode.C2S.building, parameters);
        // The tutorial chat starts 0.5 s after the request is sent.
        UIMessage.instance.StartDelayCall(0.5f, delegate()
            {
              TutorialLib.instance.StartMissionChat("build");
            }
        );		
	}
	
	public void RequestUpgrade(string id)//升级
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[0] = position;
		parameters[1] = (int)OperationCode.C2SBuilding.Upgrade;
		parameters[2] = id; //newBuildingId
		Client.instance.SendRequest((byte)OperationCode.C2S.building, parameters);
        UIMessage.instance.StartDelayCall(0.5f, delegate()
            {
              TutorialLib.instance.StartMissionChat("upGrade");
            }
        );		
	}
	
	public void RequestProduce(string id)//造船
	{
        // Produce without a hero sends an empty hero string in key 3.
        RequestProduce(id,string.Empty);		
	}
	
	public void RequestProduce(string id, string hero) //士兵
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[0] = position;
		parameters[1] = (int)OperationCode.C2SBuilding.Produce;
		parameters[2] = id;
		parameters[3] = hero;
		Client.instance.SendRequest((byte)OperationCode.C2S.building, parameters);
	}
    //--- 选择英雄征兵
	public void RequestDraftSolider(string id, string hero) //士兵
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[0] = position;
		parameters[1] = (int)OperationCode.C2SBuilding.DraftSolider;
		parameters[2] = id;
		parameters[3] = hero;
		Client.instance.SendRequest((byte)OperationCode.C2S.building, parameters);
	}
	
	/// <summary>
	/// 点击英雄列表 领取下一个英雄
	/// </summary>
	public void RequestFreeHero()
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[0] = position;
		parameters[1] = (int)OperationCode.C2SBuilding.FreeHero;
		Client.instance.SendRequest((byte)OperationCode.C2S.building, parameters);
	}
	
	public void RequestChangeState(string id, State newState, string hero)//切换：2种状态 插
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[0] = position;
		parameters[1] = (int)OperationCode.C2SBuilding.ChangeState;
		parameters[2] = (int)newState;
		parameters[3] = id;
		parameters[4] = hero;
		Client.instance.SendRequest((byte)OperationCode.C2S.building, parameters);
	}
	
	public void RequestHarvest()//种田：生产完成收入
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[0] = position;
		parameters[1] = (int)OperationCode.C2SBuilding.Harvest;
		Client.instance.SendRequest((byte)OperationCode.C2S.building, parameters);
	}
	
	public void RequestCombine(int targetCombinePosition) //合建
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[0] = position;
		parameters[1] = (int)OperationCode.C2SBuilding.Combine;
		parameters[2] = targetCombinePosition;
		Client.instance.SendRequest((byte)OperationCode.C2S.building, parameters);
	}

	/// <summary>
	/// Requests the change position.
	/// 城内建筑交换位置
	/// </summary>
	public void RequestChangePosition(int targetPosition) //换位
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[0] = position;
		parameters[1] = (int)OperationCode.C2SBuilding.ChangePosition;
		parameters[2] = targetPosition;
		Client.instance.SendRequest((byte)OperationCode.C2S.building, parameters);
	}
	
	//可升级的（不改变状态）
	public bool IsUpgradeable(bool operable = false)
	{
		if (state == State.BUILD || state == State.HARVEST)
			return false;
		
		//农田能升级
		if (state == State.ESTABLISHED || state == State.WORK)
		{
			//--处理农田
			if (type != Type.ORCHARD && type != Type.PASTURE && type != Type.WOOD_FARM && type != Type.TREE_NURSERY) 
				return false;
		}
		
		//货盘升级中
		if (this.type == Type.MANUFACTURER && template.products[0]=="center") 
			return false;

		string buildingIndexTo = template.levelupBuildings[0];
		// The text "null" counts as an empty table cell.
		if (string.IsNullOrEmpty(buildingIndexTo) || buildingIndexTo == "null")
			return false;
		
		// 能改成第二个建筑的建筑一定能被改成第一个建筑		
		string buildingIndexTo2 = template.levelupBuildings[1];
		// Upgrading is offered only when exactly one levelup target exists; two targets mean
		// combining, which IsCombineable requires.
		if (!string.IsNullOrEmpty(buildingIndexTo2) && buildingIndexTo2 != "null")
			return false;
		
		// Without operable, only the structural checks apply; level, money and wood are not
		// checked.
		if (!operable)
			return true;
		
		//在建造类型的表中查找对应建造的id
		excel.Building building = GetTemplateByID(buildingIndexTo);
		if (building.requireLevel > owner.level)
			return false;
		if (building.buildMoney > owner.money)
			return false;
		if (building.buildWood > owner.wood)
			return false;

		return true;
	}	
	
	public bool IsSpeedUpable()
	{
		if (state == State.READY || state == State.HARVEST)
			return false;
		return true;
	}
	
	public bool IsFarmable()//种田的
	{
		if (state != State.READY)
			return false;
		if (type == Type.FARM)
			return true;
		return false;
	}
	
	public bool IsProduceable()//造船的
	{
		if (state != State.READY)
			return false;
		if (type == Type.SHIP)
			return true;
		//--处理农田
		if(type == Type.PLANTATION || type == Type.FARMLAND || type == Type.LUMBER_MILL)//FARMLAND
			return true;
		return false;
	}
	
	public bool IsTraingable()//演武场的
	{
		if (state != State.READY)
			return false;
		if (type == Type.TRAINING_MATE)
			return true;
		return false;
	}
	
	public bool IsFellable()//伐木场的
	{
		if (state != State.READY)
			return false;
		if (type == Type.LOGGING_CAMP)
			return true;
		return false;
	}
	
	public bool IsSmeltable()//冶铁铁场的
	{
		if (state != State.READY)
			return false;
		if (type == Type.IRON_FORGE)
			return true;
		return false;
	}
	
	public bool IsHeroPlatform()//英雄台的
	{
		if (state != State.READY)
			return false;
		if (type == Type.HEROPLATFORM)
			return true;
		return false;
	}

	public bool IsDealWithItem()//交易货物的
	{
		if (state != State.READY)
			return false;
		if (type == Type.MANUFACTURER && template.products[0]=="manufacturer")//修改后 中央货盘不允许卖出
			return true;
		return false;
	}

	public bool IsRecruitable()//招募的
	{
		if (state != State.READY)
			return false;
		if (type == Type.Castle)
			return true;
		return false;
	}
	
	/// <summary>
	/// 可以拿去卖：货盘、冶铁场、伐木场、英雄台和主城不能卖出，其他都能卖
	/// </summary>
	/// <returns><c>true</c> if this instance is sellable; otherwise, <c>false</c>.</returns>
	public bool IsSellable()
	{
		// Selling depends on type only, not on state.
		if(type == Type.MANUFACTURER || type == Type.IRON_FORGE || type == Type.LOGGING_CAMP || type == Type.HEROPLATFORM || type == Type.MAIN)
			return false;
		
		return true;
	}
	/// <summary>
	/// Determines whether this building can be combined with a neighbouring building.
	/// </summary>
	/// <returns><c>true</c> if this building can be combined; otherwise, <c>false</c>.</returns>
	public bool IsCombineable(bool operable)
	{
		if (state == State.BUILD || state == State.HARVEST)
			return false;
		//农田能升级
		if (state == State.ESTABLISHED || state == State.WORK)
		{
			//--处理农田
			if (type != Type.ORCHARD && type != Type.PASTURE && type != Type.WOOD_FARM && type != Type.TREE_NURSERY)
				return false;
		}
		
		//货盘升级中
		if (this.type == Type.MANUFACTURER && template.products[0]=="center")
			return false;
		
		string buildingIndexTo = template.levelupBuildings[0];
		string buildingIndexTo2 = template.levelupBuildings[1];
		if (string.IsNullOrEmpty(buildingIndexTo) || buildingIndexTo == "null")
			return false;
		if (string.IsNullOrEmpty(buildingIndexTo2) || buildingIndexTo2 == "null")
			return false;
		if (!operable)
			return true;
		
		//在建造类型的表中查找对应建造的id
		excel.Building building = GetTemplateByID(buildingIndexTo);
		if (building.requireLevel > owner.level)
			return false;
		if (building.buildMoney > owner.money)
			return false;
		if (building.buildWood > owner.wood)
			return false;
		
		// At least one neighbour must be the second levelup target.
		if(!HasCombineBuildsInCircle())
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Gets the neighbouring buildings this building can be combined with.
	/// </summary>
	/// <returns>The neighbouring buildings that can be combined.</returns>
	public List<Building> GetCircleCanCombineBuilds()
	{
		List<Building> list = new List<Building>();
		//initilize
		List<int> circlePosition = excel._ExcelSet.Instance.buildCirclePosition.Items[position.ToString()].circlePosition;
		for (int i = 0; i < circlePosition.Count; i++) {
			foreach(int key in owner.buildingsClone.Keys){
				// A neighbour qualifies when its excelID equals the second levelup target; a
				// position listed twice is added twice.
				if(key == circlePosition[i] && this.template.levelupBuildings[1] == owner.buildingsClone[key].excelID){
					list.Add(owner.buildingsClone[circlePosition[i]]);
				}
			}
		}	
		return list;
	}
	
	/// <summary>
	/// Determines whether this instance has combine builds in circle.
	/// </summary>
	/// <returns><c>true</c> if this instance has combine builds in circle; otherwise, <c>false</c>.</returns>
	public bool HasCombineBuildsInCircle()
	{
		return GetCircleCanCombineBuilds().Count>0;
	}
	
	#endregion
	#region static Methods
	public static excel.Building GetTemplateByID(string buildingIndex)
	{
		excel.Building building = excel._ExcelSet.Instance.building.Items[buildingIndex];
		return building;
	}
	public static string GetNameByID(string buildingIndex)
	{
		excel.Building building = excel._ExcelSet.Instance.building.Items[buildingIndex];
		return UITextLib.Text(building.name);
	}
	public static Type GetTypeByID(string buildingIndex)
	{
		excel.Building building = excel._ExcelSet.Instance.building.Items[buildingIndex];
		return building.type;
	}
	public static string GetDescByID(string buildingIndex)
	{
		excel.Building building = excel._ExcelSet.Instance.building.Items[buildingIndex];
		return UITextLib.Text(building.description);
	}
	public string StateToString()
	{
		string str = string.Empty;
		switch (state)
		{
		case State.BUILD:
			str = UITextLib.Text("bd_state_Build"); //"建造中:";
			break;
		case State.READY:
			str = UITextLib.Text("bd_state_Ready");
			break;
		case State.WORK:
			str = UITextLib.Text("bd_state_Work");//"正在制作:";
			break;
		case State.HARVEST:
			str = UITextLib.Text("bd_state_Harvest");//"可以收取了:";
			break;
		// States other than these four give an empty string.
		default:
			break;
		}
		return str;
	}
	public int GetBuildingBuffRate(excel.Building.BuffTypeEnum buffType)
	{
		int rate = 0;
		if (this.template.type == Type.FARM ||//种田
			this.template.type == Type.SHIP ||//建船
			this.template.type == Type.PLANTATION||//农田
			this.template.type == Type.FARMLAND||//农田
			this.template.type == Type.LUMBER_MILL)//农田
		{
			// Only production buildings gain neighbour buffs; the values of matching neighbours
			// add up, so neighbours with 5 and 10 give 15.
			List<int> circlePosition = excel._ExcelSet.Instance.buildCirclePosition.Items[position.ToString()].circlePosition;
			for (int i = 0; i < circlePosition.Count; i++) {
				if(owner.buildingsClone.ContainsKey(circlePosition[i])){
					excel.Building buil = owner.buildingsClone[circlePosition[i]].template;
					if(buil.buffType == buffType){
						rate += buil.buffValue;
					}
				}
			}	
		}
		return rate;
	}
	
	public string GetBuildingBuffSupport(excel.Building.BuffTypeEnum buffType)
	{
		string neighbourInfluence = string.Empty;
		if (this.template.type == Type.FARM ||//种田
		    this.template.type == Type.SHIP ||//建船
		    this.template.type == Type.PLANTATION||//农田
		    this.template.type == Type.FARMLAND||//农田
          	this.template.type == Type.LUMBER_MILL)//农田
		{
			// Names of matching neighbours are joined with commas; none gives an empty string.
			List<int> circlePosition = excel._ExcelSet.Instance.buildCirclePosition.Items[position.ToString()].circlePosition;
			for (int i = 0; i < circlePosition.Count; i++) {
				if(owner.buildingsClone.ContainsKey(circlePosition[i])){
					excel.Building building= owner.buildingsClone[circlePosition[i]].template;
					if(building.buffType == buffType){
						neighbourInfluence += UITextLib.Text(building.name)+",";
					}
				}
			}	
		}
	    // This drops the trailing comma, so "A,B," becomes "A,B".
	    if (neighbourInfluence.Length > 0)
	         neighbourInfluence = neighbourInfluence.Substring(0, neighbourInfluence.Length - 1);
		return neighbourInfluence;
	}

	#endregion
}
