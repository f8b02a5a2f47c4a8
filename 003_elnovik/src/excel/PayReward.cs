/*
 * Holds one row of two cells that maps an integer payment amount to a material group name, read in
 * that order. The setters are protected, so derived types may change them.
 */
#region namespace ============================================================
using System;
using System.Collections.Generic;
using cslib;
#endregion

namespace elnovik.excel
{
    public class PayReward : ExcelItem
    {
        public int paymoney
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
            paymoney = Convert.ToInt32(data.Dequeue());
            // The group name is stored as raw text, without NullOrData.
            materialGroup = data.Dequeue();
            return true;
        }
    }
}
