using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// One row of the store table. No code reads a column of it, so the row keeps only its ID.
    /// </summary>
    public class Store : ExcelItem
    {
        public override bool FillData(Queue<string> data)
        {
            return true;
        }
    }
}
