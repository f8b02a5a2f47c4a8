/*
 * Parses one five-cell table row into a mission faction's five strings.
 */
using System.Collections.Generic;

namespace elnovik.excel
{
    public class MissionFaction : cslib.ExcelItem
    {
        public string name { get; private set; }
        public string icon { get; private set; }
        public string background { get; private set; }
        public string mainString { get; private set; }
        public string branchString { get; private set; }

        override public bool FillData(System.Collections.Generic.Queue<string> data)
        {
            // Any other cell count refuses the row and leaves all five strings unchanged.
            // Otherwise the cells are taken in order as name, icon, background, mainString and
            // branchString.
            if (data.Count != 5)
                return false;

            name = data.Dequeue();
            icon = data.Dequeue();
            background = data.Dequeue();
            mainString = data.Dequeue();
            branchString = data.Dequeue();

            return true;
        }
    }
}
