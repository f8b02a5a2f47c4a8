using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// One slot of the lucky-star wheel, keyed "1" to "12".
    /// </summary>
    public class SlotMachine : ExcelItem
    {
        /// <summary>奖励物品组ID</summary>
        public string MaterialGroupID { get; private set; }

        /// <summary>
        /// One cell.
        /// </summary>
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 1)
                return false;

            MaterialGroupID = NullOrData(data.Dequeue());
            return true;
        }
    }
}
