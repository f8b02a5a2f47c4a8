/*
 * Parses a five-column row into a name and four floats, which are read back through the indexer.
 */
using System;
using System.Collections.Generic;

using cslib;

namespace elnovik.excel
{
    public class AttackDefense : ExcelItem
    {
        public const int valueNum = 4;
        public string name { get; private set; }
        float[] values;
        /// <summary>
        /// Valid indexes are 0 to valueNum - 1. Before a successful FillData the array is null, and
        /// any read throws NullReferenceException.
        /// </summary>
        public float this[int index] { get { return values[index]; } }
        #region ExcelItem Member

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 5)
            {
                return false;
            }

            this.name = data.Dequeue();
            values = new float[valueNum];
            for (int i = 0; i < valueNum; i++)
                values[i] = Convert.ToSingle(data.Dequeue());

            return true;
        }

        #endregion
    }
}
