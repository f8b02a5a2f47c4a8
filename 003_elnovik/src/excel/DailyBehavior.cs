using System;
using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// One daily activity: how often it counts and the score it gives.
    /// </summary>
    public class DailyBehavior : ExcelItem
    {
        /// <summary>The title (text ID)</summary>
        public string title { get; private set; }
        /// <summary>The behaviour type (the key of the account's behaviour log)</summary>
        public int behaviorType { get; private set; }
        /// <summary>Parameter 1 (a tutor key when the activity opens at a level)</summary>
        public string param1 { get; private set; }
        /// <summary>计分次数上限</summary>
        public int max { get; private set; }
        /// <summary>每次积分</summary>
        public int score { get; private set; }

        /// <summary>
        /// Five cells, in the order of the properties.
        /// </summary>
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 5)
                return false;

            title = NullOrData(data.Dequeue());
            behaviorType = Convert.ToInt32(data.Dequeue());
            param1 = NullOrData(data.Dequeue());
            max = Convert.ToInt32(data.Dequeue());
            score = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
}
