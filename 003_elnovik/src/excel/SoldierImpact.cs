/*
 * Parses a row of a name plus valueNum (5) floats; the expected count of 6 is 1 + valueNum.
 */
using System.Collections;
using System;
using cslib;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace elnovik.excel
{
    public class SoldierImpact : ExcelItem
    {
        private string _name; public string name { get { return _name; } private set { _name = value; } }
        private List<float> _values = new List<float>();
        public const int valueNum = 5;
        public ReadOnlyCollection<float> values { get { return _values.AsReadOnly(); } }

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 6) return false;
            name = data.Dequeue();
            // Clearing first keeps the list at exactly five entries when FillData is called again
            // on the same instance.
            _values.Clear();
            for(int a=0; a<valueNum; a++)
                _values.Add(Convert.ToSingle(data.Dequeue()));
            return true;
        }
    }
}
