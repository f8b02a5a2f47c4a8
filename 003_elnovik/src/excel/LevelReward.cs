/*
 * Holds one row of two cells that maps an integer level to a material group name, read in that
 * order. The setters are protected, so derived types can change them too.
 */
#region namespace ============================================================
using System;
using System.Collections.Generic;
using cslib;
#endregion

namespace elnovik.excel
{
    public class LevelReward : ExcelItem
    {
        public int level
        {
            get;
            protected set;
        }
        public string materialGroup
        {
            get;
            protected set;
        }

        //{{AUTO-GEN-EXCEL

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 2)
                return false;

            //{{AUTO-GEN-EXCEL - do not remove this line
            level = Convert.ToInt32(data.Dequeue());
            // The group name is kept as raw text, without NullOrData.
            materialGroup = data.Dequeue();
            return true;
        }
    }
}
