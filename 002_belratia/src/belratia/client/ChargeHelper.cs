using System.Linq;
using System.Collections.Generic;
using elnovik;
using cslib;
using elnovik.excel;

namespace belratia.client
{
    /// <summary>
    /// Holds the charge packages listed by the server. The list is filled one message at a time
    /// after QueryItems.
    /// </summary>
    public class ChargeHelper
    {
        public class Item
        {
            public string key { get; set; }
            public string pack { get; set; }
            public string packPlus { get; set; }
            public string packFirst { get; set; }
            public int price { get; set; }
            public string name
            {
                get
                {
                    // The display name is the group's deposit followed by the localized currency
                    // text, looked up from pack each time it is read.
                    MaterialGroup group = _ExcelSet.Instance.materialGroup.Items[pack];
                    return string.Format("{0}{1}", group.deposit, UITextLib.Text("ui_Base_RMB"));
                }
            }
        }

        public delegate void ItemEvent(Item item);
        public event ItemEvent itemEvent;

        static readonly ChargeHelper instance = new ChargeHelper();
        public static ChargeHelper Instance { get { return instance; } }

        public bool queried { get; private set; }
        List<Item> _items = new List<Item>();
        /// <summary>
        /// Each read builds a new read-only wrapper over the live list, so a wrapper kept by a
        /// caller still reflects later additions and clears.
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
        /// Each message adds one package. Duplicates are not merged, so FindItem returns the first
        /// one received.
        /// </summary>
        public void Receive(Dictionary<byte, object> parameters)
        {
            Item item = new Item();
            item.key = parameters[(byte)OperationCode.S2CCharge.Key] as string;
            item.pack = parameters[(byte)OperationCode.S2CCharge.Pack] as string;
            // packPlus and packFirst become null when absent or not strings. Price must be a boxed
            // int, or the cast throws.
            item.packPlus = parameters[(byte)OperationCode.S2CCharge.PackPlus] as string;
            item.packFirst = parameters[(byte)OperationCode.S2CCharge.PackFirst] as string;
            item.price = (int)parameters[(byte)OperationCode.S2CCharge.Price];
            _items.Add(item);

            if (itemEvent != null)
            {
                itemEvent(item);
            }
        }

        /// <summary>
        /// Sends the query at most once until Reset. The list is cleared after sending, so packages
        /// arrive only through later Receive calls.
        /// </summary>
        public void QueryItems()
        {
            if (queried) return;
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[0] = OperationCode.C2SCharge.query;
            Client.instance.SendRequest((byte)OperationCode.C2S.charge, parameters);

            _items.Clear();
            queried = true;
        }

        public Item FindItem(string key)
        {
            // Returns null when no package has this key.
            Item item = _items.FirstOrDefault(i => i.key == key);
            return item;
        }
    }
}
