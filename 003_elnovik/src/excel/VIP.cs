using System;
using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// One VIP level, keyed by the level as a string ("0" for an account without VIP).
    /// </summary>
    public class VIP : ExcelItem
    {
        /// <summary>The icon (sprite name)</summary>
        public string name { get; private set; }
        /// <summary>The description (text ID; the info window appends _Title, _BaseContent ... to it)</summary>
        public string description { get; private set; }
        /// <summary>行动力上限</summary>
        public int action { get; private set; }
        /// <summary>额外行动力上限</summary>
        public int extraActions { get; private set; }
        /// <summary>强征次数</summary>
        public int levy { get; private set; }
        /// <summary>The VIP's duration (hours from the VIP start)</summary>
        public int salary { get; private set; }
        /// <summary>政务次数</summary>
        public int affair { get; private set; }
        /// <summary>讨伐令上限</summary>
        public int token { get; private set; }
        /// <summary>快速补给次数</summary>
        public int supply { get; private set; }
        /// <summary>挑战次数</summary>
        public int challenge { get; private set; }
        /// <summary>扫荡次数</summary>
        public int maxSweepCount { get; private set; }
        /// <summary>掠夺次数</summary>
        public int robCount { get; private set; }

        /// <summary>
        /// Twelve cells, in the order of the properties. An empty number cell reads as 0; a
        /// non-numeric one throws.
        /// </summary>
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 12)
                return false;

            name = NullOrData(data.Dequeue());
            description = NullOrData(data.Dequeue());
            action = Convert.ToInt32(data.Dequeue());
            extraActions = Convert.ToInt32(data.Dequeue());
            levy = Convert.ToInt32(data.Dequeue());
            salary = Convert.ToInt32(data.Dequeue());
            affair = Convert.ToInt32(data.Dequeue());
            token = Convert.ToInt32(data.Dequeue());
            supply = Convert.ToInt32(data.Dequeue());
            challenge = Convert.ToInt32(data.Dequeue());
            maxSweepCount = Convert.ToInt32(data.Dequeue());
            robCount = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
}
