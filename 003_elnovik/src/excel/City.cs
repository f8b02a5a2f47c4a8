/*
 * Holds one city row from a spreadsheet table. FillData takes the row's seven cells in column
 * order and stores them as name, description, level, index, stage, reward pack and county.
 */
#region namespace ============================================================
using System;
using System.Collections.Generic;
using cslib;
#endregion

namespace elnovik.excel
{
    public class City : ExcelItem
    {
        public string name {
            get;
            private set;
        }
        public string description {
            get;
            private set;
        }
        public int level
        {
            get;
            private set;
        }
        public int index
        {
            get;
            private set;
        }
        public string stage
        {
            get;
            private set;
        }
        public string rewardPack
        {
            get;
            private set;
        }
        public string county
        {
            get;
            private set;
        }
        public override bool FillData(Queue<string> data)
        {
            // Any other cell count is rejected before anything is dequeued, so the queue and every
            // property stay as they were.
            if (data.Count != 7)
                return false;

            //{{AUTO-GEN-EXCEL - do not remove this line
            name = data.Dequeue();
            description = data.Dequeue();
            // Text cells are stored as read, without NullOrData. A numeric cell that is not an
            // integer makes Convert.ToInt32 throw, and name and description are already set by
            // then.
            level = Convert.ToInt32(data.Dequeue());
            index = Convert.ToInt32(data.Dequeue());
            stage = data.Dequeue();
            rewardPack = data.Dequeue();
            county = data.Dequeue();
            return true;
        }
    }
}
