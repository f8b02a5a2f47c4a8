/*
 * Holds one hero star row of three cells, read in order: a float param, an integer required level,
 * and a material name passed through NullOrData.
 */
using System;
using System.Collections.Generic;
using cslib;


namespace elnovik.excel
{
    /// <summary>
    /// 武将属性配置.
    /// </summary>
    public class HeroStarEffect : ExcelItem
    {
        public float param
        {
            get;
            private set;
        }

        public int requireLevel
        {
            get;
            private set;
        }

        public string needMaterial
        {
            get;
            private set;
        }
        //{{AUTO-GEN-EXCEL

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 3)
                return false;

            //{{AUTO-GEN-EXCEL - do not remove this line
            param = Convert.ToSingle(data.Dequeue());
            requireLevel = Convert.ToInt32(data.Dequeue());
            needMaterial = NullOrData(data.Dequeue());
            return true;
        }
    }
}
