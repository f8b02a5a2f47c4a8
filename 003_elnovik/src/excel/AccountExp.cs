/*
 * Parses one spreadsheet row of exactly three integer cells into exp, prestigeExp and heroType,
 * read in that order.
 */
using System;
using System.Collections.Generic;

namespace elnovik.excel
{
    public class AccountExp : cslib.ExcelItem
    {
        public int exp { get; private set; }
        public int prestigeExp { get; private set; }
        public int heroType { get; private set; }
        public override bool FillData(Queue<string> data)
        {
            // Any other cell count rejects the row before anything is consumed.
            if (data.Count != 3) return false;
            exp = Convert.ToInt32(data.Dequeue());
            prestigeExp = Convert.ToInt32(data.Dequeue());
            heroType = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
}
