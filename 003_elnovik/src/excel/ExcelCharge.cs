/*
 * Defines two spreadsheet row types, and each one checks the exact cell count before it fills its
 * properties from a queue in column order. Charge reads three pack names through NullOrData and
 * then an integer price. BuildCirclePosition reads a comma-separated list of integers and then
 * four direction integers. It uses -1 for any direction whose cell NullOrData turns into null.
 */
using System;
using System.Collections.Generic;
using cslib;

namespace elnovik.excel
{
    /// <summary>
    /// 充值礼包配置类
    /// </summary>
    public class Charge : ExcelItem
    {
        public string pack
        {
            get;
            private set;
        }
        public string packPlus
        {
            get;
            private set;
        }
        public string packFirst
        {
            get;
            private set;
        }
        public int price
        {
            get;
            private set;
        }

        //}}AUTO-GEN-EXCEL
        #region Excel配置数据填充函数 =======================================
        public override bool FillData(Queue<string> data)
        {
            // If the count is wrong, this returns false and nothing is dequeued.
            if (data.Count != 4)
                return false;

            //{{AUTO-GEN-EXCEL - do not remove this line
            this.pack = NullOrData(data.Dequeue());
            this.packPlus = NullOrData(data.Dequeue());
            this.packFirst = NullOrData(data.Dequeue());
            // A non-integer price throws after the three pack properties are already assigned.
            this.price = Convert.ToInt32(data.Dequeue());
            return true;
        }
        #endregion
    }

    /// <summary>
    /// 区块按钮位置设置类
    /// </summary>
    public class BuildCirclePosition : ExcelItem
    {
        public List<int> circlePosition
        {
            get;
            private set;
        }
        public int LeftPosition
        {
            get;
            private set;
        }
        public int UpPosition
        {
            get;
            private set;
        }
        public int RightPosition
        {
            get;
            private set;
        }
        public int DownPosition
        {
            get;
            private set;
        }
        //}}AUTO-GEN-EXCEL
        #region Excel配置数据填充函数 =======================================
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 5)
                return false;

            //{{AUTO-GEN-EXCEL - do not remove this line
            string tmp;
            tmp = NullOrData(data.Dequeue());
            // A new list is built on every fill, so a list taken from an earlier fill keeps its
            // old values. An empty cell leaves the list empty rather than null.
            this.circlePosition = new List<int>();
            if (!string.IsNullOrEmpty(tmp))
            {
                // For example, "3,12,7" gives [3, 12, 7]. A trailing comma, as in "3,12,", yields
                // an empty piece, and Convert.ToInt32 throws on it.
                string[] arr = tmp.Split(',');
                for (int i = 0; i < arr.Length; i++)
                {
                    this.circlePosition.Add(Convert.ToInt32(arr[i]));
                }
            }
            tmp = NullOrData(data.Dequeue());
            // An empty or "null" direction cell (null after NullOrData) maps to -1; any other
            // non-numeric text makes Convert.ToInt32 throw.
            this.LeftPosition = (tmp == null) ? -1 : Convert.ToInt32(tmp);
            tmp = NullOrData(data.Dequeue());
            this.UpPosition = (tmp == null) ? -1 : Convert.ToInt32(tmp);
            tmp = NullOrData(data.Dequeue());
            this.RightPosition = (tmp == null) ? -1 : Convert.ToInt32(tmp);
            tmp = NullOrData(data.Dequeue());
            this.DownPosition = (tmp == null) ? -1 : Convert.ToInt32(tmp);

            return true;
        }
        #endregion
    }
}
