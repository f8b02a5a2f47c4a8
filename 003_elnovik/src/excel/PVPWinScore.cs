using System;
using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// The score a PVP win gives, keyed by the rank difference; row "0" holds the defaults.
    /// </summary>
    public class PVPWinScore : ExcelItem
    {
        /// <summary>积分</summary>
        public int score { get; private set; }
        /// <summary>挑战排名更高者的默认积分</summary>
        public int defaultFightUp { get; private set; }
        /// <summary>挑战排名更低者的默认积分</summary>
        public int defaultFightDown { get; private set; }

        /// <summary>
        /// Three cells, in the order of the properties.
        /// </summary>
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 3)
                return false;

            score = Convert.ToInt32(data.Dequeue());
            defaultFightUp = Convert.ToInt32(data.Dequeue());
            defaultFightDown = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
}
