using System;
using System.Collections.Generic;
using System.Linq;
using belratia.client;
using elnovik;
using elnovik.excel;
using UnityEngine;


public class UIActive_LevelGo : UIWindow {
    public GameObject prefab;
    public UIGrid grid;
    public UILabel lbNowLevel;

    private GridItemBuffer<UILevelGoRewardElement> itemBuffer = new GridItemBuffer<UILevelGoRewardElement>();

    private ClientAccount self = AccountSet.Instance.current;

    /// <summary>
    /// Subscribes before base.Open, so the handler is attached by the time OnOpened sends the
    /// query.
    /// </summary>
    public override void Open() {
        Client.instance.response[OperationCode.S2C.GetLevelRewardShow].Event += SetShowData;
        base.Open();
    }

    public override void Close() {
        Client.instance.response[OperationCode.S2C.GetLevelRewardShow].Event -= SetShowData;
        base.Close();
    }

    protected override void OnOpened() {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        Client.instance.SendRequest((byte)OperationCode.C2S.GetLevelRewardShow, parameters);
        base.OnOpened();
    }

    /// <summary>
    /// Parameter 0 holds the claimed levels as a comma-separated string, which may be empty.
    /// Parameter 1 holds the current level.
    /// </summary>
    public void SetShowData(Dictionary<byte, object> parameters) {
        //解析已领取等级,是一个列表
        string _CanGetCondition = parameters[(byte) 0].ToString();
        //当前等级
        int _NowLevel = Convert.ToInt32(parameters[(byte) 1]);

        lbNowLevel.text = _NowLevel.ToString();

        //如果已领取等级为空
        List<string> level = new List<string>();

        // Splitting an empty string yields one empty entry, so the list is left empty instead.
        if (_CanGetCondition != string.Empty) {
            level = _CanGetCondition.Split(',').ToList();
        }

        itemBuffer.BeginFill(grid, prefab);

        // Rows are looked up by the keys "1" to "Count", so table keys must run without gaps from
        // 1.
        for (int i = 0; i < _ExcelSet.Instance.levelReward.Items.Count; i++) {
            int _level = _ExcelSet.Instance.levelReward.Items[(i + 1).ToString()].level;
            string _materialGroup = _ExcelSet.Instance.levelReward.Items[(i + 1).ToString()].materialGroup;
            bool _canGet = _NowLevel >= _level;
            bool _hasGotten = level.Contains(_level.ToString());

            UILevelGoRewardElement element = itemBuffer.Pick();
            element.parent = this;
            element.Show(_level, _materialGroup, _canGet, _hasGotten);
        }

        itemBuffer.EndFill();
    }

    public void Get(int condition) {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[0] = condition;
        Client.instance.SendRequest((byte)OperationCode.C2S.GetLevelReward, parameters);
    }
}
