/*
 * Holds one county row. FillData checks for exactly four cells, then reads order as an integer and
 * name, central city and province as raw text, in that column order.
 */
using System;
using System.Collections.Generic;
using cslib;

namespace elnovik.excel
{
    public class County : ExcelItem
    {
        public int order
        {
            get;
            private set;
        }
        public string name
        {
            get;
            private set;
        }
        public string centralCity
        {
            get;
            private set;
        }
        public string province
        {
            get;
            private set;
        }
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 4)
                return false;

            //{{AUTO-GEN-EXCEL - do not remove this line
            order = Convert.ToInt32(data.Dequeue());
            name = data.Dequeue();
            centralCity = data.Dequeue();
            province = data.Dequeue();
            return true;
        }
    }
}
