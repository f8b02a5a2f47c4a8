using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// One row of the soldier prey resource table. No code reads a column of it, so the row keeps only its ID.
    /// </summary>
    public class SoldierPreyRes : ExcelItem
    {
        public override bool FillData(Queue<string> data)
        {
            return true;
        }
    }
}
