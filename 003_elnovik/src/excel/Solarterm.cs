/*
 * Reads a row of exactly data_num (24) cells into a float list, clearing prior values first so
 * that reloading replaces the list rather than appending to it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using cslib;

namespace elnovik.excel
{
    public class Solarterm : ExcelItem
    {
        private List<float> _values = new List<float>();
        public const int data_num = 24;
        public ReadOnlyCollection<float> values { get { return _values.AsReadOnly(); } }

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != data_num) return false;
            _values.Clear();
            for (int a = 0; a < data_num; a++)
                _values.Add(Convert.ToSingle(data.Dequeue()));
            return true;
        }
    }
}
