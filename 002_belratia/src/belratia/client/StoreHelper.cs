using System.Collections.Generic;
using elnovik;

namespace belratia.client
{
    /// <summary>
    /// Holds the store's items listed by the server. The list is filled one message at a time
    /// after QueryStore.
    /// </summary>
    public class StoreHelper
    {
        public class Item
        {
            public string key { get; set; }
            /// <summary>
            /// The store tab the item is listed under.
            /// </summary>
            public int tag { get; set; }
            /// <summary>
            /// Text keys of the item's name and description.
            /// </summary>
            public string name { get; set; }
            public string description { get; set; }
            public string iconFront { get; set; }
            public string iconBack { get; set; }
            public int productType { get; set; }
            /// <summary>
            /// What the item is paid with: 1 prestige exp, 2 money, 3 deposit, 4 score.
            /// </summary>
            public int spendType { get; set; }
            public int oriPrice { get; set; }
            public int price { get; set; }
            public int vipNeed { get; set; }
            /// <summary>
            /// How often the item may be bought; 0 or less is unlimited.
            /// </summary>
            public int timesLimit { get; set; }
            public int boughtTimes { get; set; }

            /// <summary>
            /// On sale when the price is below the original price.
            /// </summary>
            public bool discount
            {
                get { return price < oriPrice; }
            }

            /// <summary>
            /// Whether the player holds enough of the spend type's currency for the price paid, the
            /// sale price when on sale. An unknown spend type is never affordable.
            /// </summary>
            public bool NeedCurrency
            {
                get
                {
                    ClientAccount self = AccountSet.Instance.self;
                    int cost = discount ? price : oriPrice;
                    switch (spendType)
                    {
                        case 1:
                            return self.prestigeExp >= cost;
                        case 2:
                            return self.money >= cost;
                        case 3:
                            return self.deposit >= cost;
                        case 4:
                            return self.score >= cost;
                    }
                    return false;
                }
            }

            /// <summary>
            /// The currency's name, shown after an amount. The code names no text for score, so
            /// score and unknown spend types give an empty string.
            /// </summary>
            public string SpendTypeString
            {
                get
                {
                    switch (spendType)
                    {
                        case 1:
                            return UITextLib.Text("ui_Base_PrestigeExp");
                        case 2:
                            return UITextLib.Text("ui_Base_Money");
                        case 3:
                            return UITextLib.Text("ui_Base_RMB");
                    }
                    return string.Empty;
                }
            }
        }

        public delegate void ItemEvent(Item item);
        public event ItemEvent itemEvent;

        static readonly StoreHelper instance = new StoreHelper();
        public static StoreHelper Instance { get { return instance; } }

        public bool queried { get; private set; }
        List<Item> _items = new List<Item>();
        /// <summary>
        /// Each read builds a new read-only wrapper over the live list.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<Item> items
        {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<Item>(_items); }
        }

        public void Reset()
        {
            _items.Clear();
            queried = false;
        }

        /// <summary>
        /// Each message adds one item. Key 0 holds the store operation, and keys 1 to 13 the item's
        /// fields in the order Item declares them; a text field that is not a string reads as null, and
        /// a number must be a boxed int.
        /// </summary>
        public void Receive(Dictionary<byte, object> parameters)
        {
            Item item = new Item();
            item.key = parameters[(byte)1] as string;
            item.tag = (int)parameters[(byte)2];
            item.name = parameters[(byte)3] as string;
            item.description = parameters[(byte)4] as string;
            item.iconFront = parameters[(byte)5] as string;
            item.iconBack = parameters[(byte)6] as string;
            item.productType = (int)parameters[(byte)7];
            item.spendType = (int)parameters[(byte)8];
            item.oriPrice = (int)parameters[(byte)9];
            item.price = (int)parameters[(byte)10];
            item.vipNeed = (int)parameters[(byte)11];
            item.timesLimit = (int)parameters[(byte)12];
            item.boughtTimes = (int)parameters[(byte)13];
            _items.Add(item);

            if (itemEvent != null)
            {
                itemEvent(item);
            }
        }

        /// <summary>
        /// Sends the query at most once until Reset. The list is cleared after sending, so items
        /// arrive only through later Receive calls.
        /// </summary>
        public void QueryStore()
        {
            if (queried) return;
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[0] = OperationCode.C2SStore.query;
            Client.instance.SendRequest((byte)OperationCode.C2S.store, parameters);

            _items.Clear();
            queried = true;
        }
    }
}
