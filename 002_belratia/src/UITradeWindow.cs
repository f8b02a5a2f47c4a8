using System;
using System.Collections.Generic;
using elnovik;
using UnityEngine;
using System.Linq;
using elnovik.excel;
using elnovik.xml;
using cslib;

/// <summary>
/// Market window. The server sends three comma-separated lists (ids, market demand, prices) that
/// line up by index. The grid and the detail panel both read them through that shared index.
/// </summary>
public class UITradeWindow : UIWindow
{
    public UILabel lbGoods;
    public UILabel lbMarketRequre;
    public UILabel lbGoodsPrice;
    public UILabel lbGoodsStock;
    public UISprite icoPriceState;

    public UILabel lbMoney;
    public UILabel lbTimer;
    public UILabel lbTradeTimes;
    public UILabel lbTradePrice;

    public UIButton btBuy;
    public UIButton btSell;
    public UILabel lbPrice_max;
    public UILabel lbPrice_min;

    public UIGrid grid;
    public GameObject prebTradeElement;

    GridItemBuffer<UITradeElement> itemBuffer = new GridItemBuffer<UITradeElement>();

    private string _current;
    private List<string> commodities = new List<string>();
    private List<string> nums = new List<string>();
    private List<string> price = new List<string>();
    private int max = 1;
    UITradeElement _defaultElement;
    int _currentIndex;
    int _resetTime;
    float _remainTime;

    ClientAccount account
    {
        get{return AccountSet.Instance.self;}
    }

    public override void Open()
    {
        // Opens only on the player's own city. While another account is shown, the window stays
        // closed.
        if (AccountSet.Instance.current != AccountSet.Instance.self)
        {
            return;
        }
        base.Open();
    }

    public override void RefreshInfo()
    {
        lbTradeTimes.text = string.Format("{0}", account.tradeTimes);
        _resetTime = _XmlSet.Instance.manorParam.resetTimeUnit;
        // Seconds left until the next multiple of resetTimeUnit since midnight, e.g. unit 3600 at
        // 10:20:00 gives 2400.
        _remainTime = (float)(_resetTime - DateTime.Now.TimeOfDay.TotalSeconds % _resetTime);

        if (account.tradeTimes < 1)
        {
            lbTradeTimes.color = Color.red;
        }
        else
        {
            lbTradeTimes.color = Color.white;
        }

        itemBuffer.BeginFill(grid, prebTradeElement);
        for (int i = 0; i < commodities.Count; i++)
        {
            var element = itemBuffer.Pick();
            element.checkBox.radioButtonRoot = grid.gameObject.transform;
            element.parent = this;
            element.RefreshInfo(commodities[i]);

            // The first element of the first fill becomes the default row checked in OnOpened. It
            // is kept across later refreshes.
            if (_defaultElement == null)
            {
                _defaultElement = element;
            }

            // The price is rounded up to two decimals, e.g. "3.141" shows 3.15.
            element.lbUnitPrice.text = ((float)(System.Math.Ceiling(Convert.ToSingle(price[i], System.Globalization.CultureInfo.InvariantCulture) * 100) / 100)).ToString();
        }

        itemBuffer.EndFill();
    }

    protected override void OnOpened()
    {
        _defaultElement.checkBox.isChecked = true;
    }

    protected override void UpdateInfo()
    {
        // Adds 1 so the label never reads 0 while time remains, e.g. 0.4 s shows 1.
        lbTimer.text = string.Format(UITextLib.Text("ui_Prompt_TradeRefresh"), (int)_remainTime + 1);
        _remainTime -= Time.deltaTime;

        // _remainTime is reset only when the Trade response triggers RefreshInfo.
        if (_remainTime <= 0)
        {
            Query();
        }


    }

    void Clear()
    {
        var currentScene = SceneBase.instance as Scene_Main;
        currentScene.DelMerchant();
        currentScene.BackUI();
    }


    protected override void OnOpen()
    {
        // Removed again in OnClosed. Opening also asks the server for the current market.
        Client.instance.response[OperationCode.S2C.responseTrade].Event += Response_Trade;
        Client.instance.response[OperationCode.S2C.account].Event += Response_Account_Trade;
        account.attributes.changedEvent += OnAccountChanged;
        
        Query();
    }

    protected override void OnClosed()
    {

        Debug.Log("OnClosed");
        Client.instance.response[OperationCode.S2C.responseTrade].Event -= Response_Trade;
        Client.instance.response[OperationCode.S2C.account].Event -= Response_Account_Trade;
        account.attributes.changedEvent -= OnAccountChanged;
    }

    void OnAccountChanged(cslib.Attributes attributes, byte key, object oldValue, object newValue)
    {
        // Changes with a null old or new value are ignored. Key 6 rebuilds the grid and the detail
        // panel, while key 41 updates only the trade count label.
        if (newValue == null) return;
        if (oldValue == null) return;
        switch (key)
        {
            case 6:
                RefreshInfo();
                Checked(_current);
                break;
            case 41:
                lbTradeTimes.text = string.Format("{0}", account.tradeTimes);
                break;

        }
    }

    /// <summary>
    /// The three lists replace the old ones wholesale and must have equal length, since they are
    /// indexed together.
    /// </summary>
    public void Response_Trade(Dictionary<byte, object> parameters)
    {
        commodities = new List<string>();
        nums = new List<string>();
        string currentCommodities = Convert.ToString(parameters[0]);
        string currentNums = Convert.ToString(parameters[1]);
        string currentPrice = Convert.ToString(parameters[2]);

        commodities = currentCommodities.Split(new char[] { ',' }).ToList();
        nums = currentNums.Split(new char[] { ',' }).ToList();
        price = currentPrice.Split(new char[] { ',' }).ToList();

        RefreshInfo();
    }

    public void Response_Account_Trade(Dictionary<byte, object> parameters)
    {
    }


    public void Query()
    {
        var parameter = new Dictionary<byte, object>();
        parameter[0] = (int)OperationCode.C2STrade.tradeList;
        Client.instance.SendRequest((byte)OperationCode.C2S.Trade, parameter);
    }

    public void Checked(string commodityId)
    {
        _current = commodityId;
        // IndexOf gives -1 for an unknown id. The Contains check returns before any list is
        // indexed.
        _currentIndex = commodities.IndexOf(commodityId);

        if (!commodities.Contains(commodityId))
        {
            return;
        }



        var current = _ExcelSet.Instance.commodity.Items[commodityId];
        var material = _ExcelSet.Instance.material.Items[current.material];

        lbGoods.text = UITextLib.Text(material.name);
        lbMarketRequre.text = nums[_currentIndex];
        var _currentPrice = (float)(System.Math.Ceiling(Convert.ToSingle(price[_currentIndex], System.Globalization.CultureInfo.InvariantCulture) * 100) / 100);
        lbGoodsPrice.text = _currentPrice.ToString();
        lbMoney.text = account.money.ToString();

        // The total is truncated, e.g. price 2.35 for 10 units gives 23.
        var totalPrice = (int)(_currentPrice * current.num);
        lbTradePrice.text = totalPrice.ToString();
        lbTradePrice.color = totalPrice > account.money ? Color.red : Color.green;

        // Buy is shown only when money is strictly greater than the total.
        btBuy.gameObject.SetActive(totalPrice < account.money);

        var goods = account.GetMaterial((material as ExcelItem).id);
        lbGoodsStock.text = goods.num.ToString();
        
        lbGoodsStock.color = goods.num >= current.num ? Color.green : Color.red;

        btSell.gameObject.SetActive(goods.num >= current.num);


        //Max Price
        lbPrice_max.text = _XmlSet.Instance.manorParam.supplies[(material as ExcelItem).id].price.ToString();

        lbPrice_min.text = _XmlSet.Instance.manorParam.supplies[(material as ExcelItem).id].min.ToString();
    }

    /// <summary>
    /// Checks trade count, market demand and money locally. The request itself carries only the
    /// command and the commodity id.
    /// </summary>
    public void OnClick_TradeBuy()
    {
        if (account.tradeTimes <= 0)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_TradeLimit"));
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("Warning"));
            return;
        }

        if (!string.IsNullOrEmpty(_current))
        {
            var current = _ExcelSet.Instance.commodity.Items[_current];

            // Market demand for this commodity must cover one lot of current.num.
            if (Convert.ToInt32(nums[_currentIndex]) < current.num)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_TradeNotEnough"));
                SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("Warning"));
                return;
            }

            // Uses the raw price, not the two-decimal rounded price the panel shows.
            float currentPrice = Convert.ToSingle(price[_currentIndex], System.Globalization.CultureInfo.InvariantCulture);

            int buyPrice = (int)(currentPrice * current.num);
            if (account.money >= buyPrice)
            {
                var parameter = new Dictionary<byte, object>();
                parameter[0] = (int)OperationCode.C2STrade.tradeBuy;
                parameter[1] = _current;
                Client.instance.SendRequest((byte)OperationCode.C2S.Trade, parameter);
            }
        }
    }

    /// <summary>
    /// Selling needs one lot in stock. Otherwise the warning names the material.
    /// </summary>
    public void OnClick_TradeSell()
    {
        if (account.tradeTimes <= 0)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_TradeLimit"));
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("Warning"));
            return;
        }


        if (!string.IsNullOrEmpty(_current))
        {
            var current = _ExcelSet.Instance.commodity.Items[_current];

            var sellMaterial = account.GetMaterial(current.material);
            if (sellMaterial.num >= current.num)
            {
                var parameter = new Dictionary<byte, object>();
                parameter[0] = (int)OperationCode.C2STrade.tradeSale;
                parameter[1] = _current;
                Client.instance.SendRequest((byte)OperationCode.C2S.Trade, parameter);
            }
            else
            {
                UIMessage.instance.SendMes(string.Format(UITextLib.Text("ui_Prompt_NotEnoughGoods_Self"), UITextLib.Text(sellMaterial.template.name)));
                SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("Warning"));
            }
        }
    }
}
