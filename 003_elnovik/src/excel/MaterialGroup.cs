/*
 * Parses one 33-cell table row into fifteen integer amounts and six item slots. FillData keeps
 * every slot, in order, in slots, and only the usable ones in items. Both properties wrap the live
 * lists in read-only views.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace elnovik.excel
{
    public class MaterialGroup : cslib.ExcelItem
    {
        public const int maxItemNum = 6;

        public int money { get; private set; }
        public int food { get; private set; }
        public int wood { get; private set; }
        public int deposit { get; private set; }
        public int accountExp { get; private set; }
        public int heroExp { get; private set; }
        public int prestigeExp { get; private set; }
        public int action { get; private set; }
        public int prosperity { get; private set; }
        public int loyalty { get; private set; }
        public int token { get; private set; }
        public int challengeTimes { get; private set; }
        public int maxItems { get; private set; }
        public int avoidWarTime { get; private set; }
        public int avoidWarCD { get; private set; }

        /// <summary>
        /// A public field, so outside code can change the list behind items. It holds only slots
        /// that name a material and have a positive num.
        /// </summary>
        public List<Item> _items = new List<Item>();
        public ReadOnlyCollection<Item> items
        {
            get
            {
                return _items.AsReadOnly();
            }
        }

        /// <summary>
        /// Holds six entries after a successful parse, empty slots included, in column order.
        /// </summary>
        public List<Item> _slots = new List<Item>();
        public ReadOnlyCollection<Item> slots
        {
            get
            {
                return _slots.AsReadOnly();
            }
        }

        public class Item
        {
            public string material { get; internal set; }
            public int num { get; internal set; }
            public float chance { get; internal set; }
        }

        //
        // 解析
        //
        public override bool FillData(Queue<string> data)
        {
            // The row must have 15 amount cells plus maxItemNum slots of three cells each: 15 +
            // 6*3 = 33.
            if (data.Count != 15 + maxItemNum * 3)
                return false;

            money = Convert.ToInt32(data.Dequeue());
            food = Convert.ToInt32(data.Dequeue());
            wood = Convert.ToInt32(data.Dequeue());
            deposit = Convert.ToInt32(data.Dequeue());
            accountExp = Convert.ToInt32(data.Dequeue());
            heroExp = Convert.ToInt32(data.Dequeue());
            prestigeExp = Convert.ToInt32(data.Dequeue());
            action = Convert.ToInt32(data.Dequeue());
            // loyalty is read before prosperity, the reverse of their declaration order, so the
            // table columns follow this sequence.
            loyalty = Convert.ToInt32(data.Dequeue());
            prosperity = Convert.ToInt32(data.Dequeue());
            token = Convert.ToInt32(data.Dequeue());
            challengeTimes = Convert.ToInt32(data.Dequeue());
            maxItems = Convert.ToInt32(data.Dequeue());
            avoidWarTime = Convert.ToInt32(data.Dequeue());
            avoidWarCD = Convert.ToInt32(data.Dequeue());

            // Both lists are emptied before refilling, so parsing again replaces the slots instead
            // of adding to them.
            _slots.Clear();
            _items.Clear();

            for (int i = 0; i < maxItemNum; ++i)
            {
                Item item = new Item();

                item.material = NullOrData(data.Dequeue());
                item.num = Convert.ToInt32(data.Dequeue());
                item.chance = Convert.ToSingle(data.Dequeue());
                _slots.Add(item);

                // A slot with its material set but num 0 stays in slots yet is left out of items.
                if (item.material != null && item.num > 0)
                    _items.Add(item);
            }
            return true;
        }
    };
}
