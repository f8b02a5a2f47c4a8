/*
 * Parses an eight-cell spreadsheet row into a product record of name, icon, item, type, time,
 * price, output and rob, read in that exact column order.
 */
using System;
using System.Collections.Generic;

namespace elnovik.excel
{
    public class Product : cslib.ExcelItem
    {
        public string name { get; private set; }
        public string icon { get; private set; }
        public string item { get; private set; }
        public ProductType type { get; private set; }
        public int time { get; private set; }
        public int price { get; private set; }
        public int output { get; private set; }
        public int rob { get; private set; }

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 8) return false;
            name = data.Dequeue();
            icon = data.Dequeue();
            item = data.Dequeue();
            // The integer cell is cast straight to ProductType; the cast itself accepts any
            // integer, even one with no named member.
            type = (ProductType)Convert.ToInt32(data.Dequeue());
            time = Convert.ToInt32(data.Dequeue());
            price = Convert.ToInt32(data.Dequeue());
            output = Convert.ToInt32(data.Dequeue());
            rob = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
}
