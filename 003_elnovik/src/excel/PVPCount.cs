using System;
using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// How many PVP fights a day an account may make from a level on: the pair the account reports as "level,count".
    /// </summary>
    public class PVPCount : ExcelItem
    {
        /// <summary>等级</summary>
        public int level { get; private set; }
        /// <summary>每日次数</summary>
        public int count { get; private set; }

        /// <summary>
        /// Two cells, in the order of the properties.
        /// </summary>
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 2)
                return false;

            level = Convert.ToInt32(data.Dequeue());
            count = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
}
