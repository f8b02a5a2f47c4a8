/*
 * Parses one 13-cell table row into the read-only properties of a material. MaterialTag gives a
 * name to one value of its tag.
 */
using System;
using System.Collections.Generic;

namespace elnovik.excel
{
    /// <summary>
    /// Values of Material.tag that the client picks out.
    /// </summary>
    public static class MaterialTag
    {
        /// <summary>
        /// A hero card used to raise a hero's star.
        /// </summary>
        public const int Star = 5;
    }

    public class Material : cslib.ExcelItem
    {
        public string name { get; private set; }  // 物品名       
        public string icon { get; private set; }
        public string description { get; private set; }

        public bool canUse { get; private set; }                    // 能使用
        public int useType { get; private set; }                    // 使用类型
        public string usedMaterialGroup { get; private set; }       // 使用掉落的材料组

        public bool canDisplay { get; private set; }                // 能显示 
        public int tag { get; private set; }                        // Tag(0-沉底开关)
        public bool canDelete { get; private set; }                 // 能删除

        public int rewardType { get; private set; }                 // 额外奖励的类型

        public float weight { get; private set; }       // 格子占用
        public int valuable { get; private set; }       // 重要

        public bool immediately { get; private set; }   // 使用后是否立即触发

        public override bool FillData(Queue<string> data)
        {
            // The cell count is checked first, so a short or long row is refused before any
            // property changes. Cells are then taken in the declared order, name first and
            // immediately last.
            if (data.Count != 13)
                return false;

            name = data.Dequeue();
            icon = data.Dequeue();
            description = data.Dequeue();
            // A flag is true only when its cell parses to exactly 1, so 0, 2 or -1 all read as
            // false. A non-numeric cell throws and leaves the earlier properties already set.
            canUse = Convert.ToInt32(data.Dequeue()) == 1;
            useType = Convert.ToInt32(data.Dequeue());
            usedMaterialGroup = data.Dequeue();
            canDisplay = Convert.ToInt32(data.Dequeue()) == 1;
            tag = Convert.ToInt32(data.Dequeue());
            canDelete = Convert.ToInt32(data.Dequeue()) == 1;
            rewardType = Convert.ToInt32(data.Dequeue());
            // weight is the only fractional column and is read as a float.
            weight = Convert.ToSingle(data.Dequeue());
            valuable = Convert.ToInt32(data.Dequeue());
            immediately = Convert.ToInt32(data.Dequeue()) == 1;
            return true;
        }
    }
}
