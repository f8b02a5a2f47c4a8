/*
 * Holds a row of one cell. FillData requires exactly one cell and stores it in NameString after
 * passing it through NullOrData.
 */
using System.Collections.Generic;
using cslib;

namespace elnovik.excel
{
    public class Female: ExcelItem
    {
        public string NameString
        {
            get;
            private set;
        }

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 1)
                return false;

            //{{AUTO-GEN-EXCEL - do not remove this line
            NameString = NullOrData(data.Dequeue());
            return true;
        }
    }
}
