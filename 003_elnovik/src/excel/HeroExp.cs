/*
 * Holds a row of one cell. FillData requires exactly one cell and parses it as the integer exp,
 * and non-integer text makes Convert.ToInt32 throw.
 */
using System;
using System.Collections.Generic;
using cslib;

namespace elnovik.excel
{
    public class HeroExp : ExcelItem
    {
        public int exp
        {
            get;
            private set;
        }
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 1)
                return false;

            //{{AUTO-GEN-EXCEL - do not remove this line
            exp = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
}
