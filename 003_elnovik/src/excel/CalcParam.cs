/*
 * Reads one table row of seven floats and serves them by position through the indexer.
 */
using System;
using System.Collections.Generic;

namespace elnovik.excel
{
    public class CalcParam : cslib.ExcelItem
    {
        public const int paramNum = 7;

        private float[] values = new float[paramNum];

        public float this[int index]
        {
            get
            {
                return values[index];
            }
        }

        //
        // 解析
        //
        override public bool FillData(System.Collections.Generic.Queue<string> data)
        {
            // A row of any other length is refused and the old values stay. An unparsable cell
            // makes Convert.ToSingle throw after the array has already been replaced.
            if (data.Count != paramNum)
                return false;

            values = new float[paramNum];
            for (int i = 0; i < paramNum; ++i)
                values[i] = Convert.ToSingle(data.Dequeue());

            return true;
        }
    };
}
