/*
 * Holds one row of float values, one for each profession. FillData reads one number per
 * HeroProfession value, five in all, into a dictionary keyed 0 to 4, and the indexer reads them
 * back by that key. HeroKey and HeroProfession give names to attribute and profession indexes.
 */
using System;
using System.Collections.Generic;
using cslib;

namespace elnovik.excel
{
    public class FightingInfo : ExcelItem
    {
        public enum HeroKey
        {
            EHK_Strength = 0,       // 势力
            EHK_Power    = 1,       // 影响力
            EHK_Wits     = 2,       // 智略
            EHK_Command  = 3,       // 统帅
            EHK_Life     = 4,       // 生命
            EHK_Attack   = 5,       // 攻击
            EHK_Defense  = 6,       // 防御
            EHK_SoldierLead  = 7,   // 兵绪
            EHK_Stunt    = 8,       // 特技
            EHK_Skill    = 9,       // 技巧

            count,
        }

        public enum HeroProfession
        {
            EHP_WuShi = 0,      // 武士
            EHP_XiaShi = 1,     // 侠士
            EHP_BingShi = 2,    // 兵士
            EHP_CeShi = 3,      // 策士
            EHP_FangShi = 4,    // 方士

            count,
        }

        private Dictionary<int, float> items = new Dictionary<int, float>((int)HeroProfession.count);
        #region 武将战斗属性加成表项读取接口 ===============================
        /// <summary>
        /// Throws KeyNotFoundException for an index outside 0 to 4, or before a successful fill.
        /// </summary>
        public float this[int index] {
            get {
                return items[index];
            }
        }
        #endregion

        #region Excel配置数据填充函数 =======================================
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != (int)HeroProfession.count)
                return false;

            for (int i = 0; i < (int)HeroProfession.count; i++)
            {
                // Convert.ToSingle parses with the current culture, so the decimal separator in
                // the cell must match that culture.
                float iItem = Convert.ToSingle(data.Dequeue());
                items[i] = iItem;
            }
            return true;
        }
        #endregion
    }
}
