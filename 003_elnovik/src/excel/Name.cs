/*
 * Holds a row of one cell. FillData requires exactly one cell and stores it, after NullOrData, in
 * NameString, and otherwise returns false unread.
 */
using System.Collections.Generic;
using cslib;

namespace elnovik.excel
{
    public class Name: ExcelItem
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
