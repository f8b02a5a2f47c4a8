/*
 * Holds a row of one cell. FillData requires exactly one cell and stores it as name as read,
 * without the NullOrData step that some other tables use.
 */
using System.Collections.Generic;
using cslib;

namespace elnovik.excel
{
    public class Province : ExcelItem
    {
        public string name {
            get;
            private set;
        }
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 1)
                return false;

            //{{AUTO-GEN-EXCEL - do not remove this line
            name = data.Dequeue();
            return true;
        }
    }
}
