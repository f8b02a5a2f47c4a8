using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// One flavour line of the sweep window, keyed "1" to "N".
    /// </summary>
    public class SweepRanText : ExcelItem
    {
        /// <summary>文本ID</summary>
        public string TextID { get; private set; }

        /// <summary>
        /// One cell.
        /// </summary>
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 1)
                return false;

            TextID = NullOrData(data.Dequeue());
            return true;
        }
    }
}
