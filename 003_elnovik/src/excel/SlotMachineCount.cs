using System;
using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// The free spins of the lucky-star wheel, keyed by the number of days logged in running.
    /// </summary>
    public class SlotMachineCount : ExcelItem
    {
        /// <summary>可玩次数</summary>
        public int PlayCount { get; private set; }

        /// <summary>
        /// One cell.
        /// </summary>
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 1)
                return false;

            PlayCount = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
}
