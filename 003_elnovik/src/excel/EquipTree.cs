/*
 * Parses one spreadsheet row of exactly 15 cells into an integer type followed by 14 node strings,
 * and exposes the nodes read-only so callers cannot change the list between loads.
 */
using System.Collections;
using System;
using cslib;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace elnovik.excel
{
    public class EquipTree : ExcelItem
    {
        private int _type; public int type { get { return _type; } private set { _type = value; } }
        private List<string> _nodes = new List<string>();

        public ReadOnlyCollection<string> nodes { get { return _nodes.AsReadOnly(); } }

        public override bool FillData(Queue<string> data)
        {
            // Any other cell count is rejected before anything is dequeued, so earlier data stays
            // untouched.
            if (data.Count != 15) return false;
            type = Convert.ToInt32(data.Dequeue());
            _nodes.Clear();
            for(int a=0; a<14; a++)
                _nodes.Add(data.Dequeue());
            return true;
        }
    }
}
