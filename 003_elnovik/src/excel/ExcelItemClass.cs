/*
 * Defines table rows: each ExcelItem subclass fills its properties from a queue of string cells,
 * taken in a fixed order. FillData first checks the exact cell count and returns false before it
 * dequeues anything, so a row with the wrong width leaves the queue and the item untouched.
 * Numeric cells go through Convert, which throws on text it cannot parse rather than returning
 * false.
 */
using System;
using System.Collections.Generic;
using cslib;

namespace elnovik.excel
{
    //科技
    public class Science : ExcelItem
    {
        /// <summary>
        /// 科技名称
        /// </summary>
        public string name { get; private set; }
        /// <summary>
        /// 科技描述
        /// </summary>
        public string description { get; private set; }
        /// <summary>
        /// 科技图标
        /// </summary>
        public string icon { get; private set; }
        /// <summary>
        /// 科技需求官衔等级
        /// </summary>
        public int requiredRankLevel { get; private set; }
        /// <summary>
        /// 科技需求材料组
        /// </summary>
        public string requiredMaterialGroup { get; private set; }
        /// <summary>
        /// 科技等级
        /// </summary>
        public int level { get; private set; }
        /// <summary>
        /// 科技需求其他科技ID
        /// </summary>
        public string requiredScience { get; private set; }
        /// <summary>
        /// 科技类型
        /// 0.战斗 1.科技 2.采集
        /// </summary>
        public int type { get; private set; }
        public override bool FillData(Queue<string> data)
        {
            // A Science row must have exactly eight cells, in the order name, description, icon,
            // rank, material group, level, required science, type.
            if (data.Count != 8) return false;
            name = data.Dequeue();
            description = data.Dequeue();
            icon = data.Dequeue();
            requiredRankLevel = Convert.ToInt32(data.Dequeue());
            requiredMaterialGroup = data.Dequeue();
            level = Convert.ToInt32(data.Dequeue());
            // This is the only cell in this row that passes through NullOrData.
            requiredScience = NullOrData(data.Dequeue());
            type = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
    /// <summary>
    /// 签到奖励
    /// </summary>
    public class DailyReward : ExcelItem
    {
        /// <summary>
        /// 签到次数
        /// </summary>
        public int signDays { get; protected set; }
        /// <summary>
        /// 奖励材料组
        /// </summary>
        public string materialGroup { get; protected set; }
        public override bool FillData(Queue<string> data)
        {
            // A DailyReward row has two cells: the sign-in count, then the reward material group.
            if (data.Count != 2) return false;
            signDays = Convert.ToInt32(data.Dequeue());
            materialGroup = data.Dequeue();
            return true;
        }
    }
    /// <summary>
    /// 商队管理
    /// </summary>
    public class Commodity : ExcelItem
    {
        /// <summary>
        /// 材料ID
        /// </summary>
        public string material { get; private set; }
        /// <summary>
        /// 商队数量
        /// </summary>
        public int num { get; private set; }
        /// <summary>
        /// 每个商队数量
        /// </summary>
        public float manualPer { get; private set; }
        /// <summary>
        /// 阵营
        /// </summary>
        public Account.CampKey camp { get; private set; }
        public override bool FillData(Queue<string> data)
        {
            // A Commodity row has four cells: material, count, per-caravan amount, camp.
            if (data.Count != 4) return false;
            material = data.Dequeue();
            num = Convert.ToInt32(data.Dequeue());
            // Convert.ToSingle(string) parses with the current culture, so the decimal separator
            // the cell needs depends on the machine's settings.
            manualPer = Convert.ToSingle(data.Dequeue());
            // Casting an int to an enum is not validated, so a number that no CampKey member
            // defines is stored as it is.
            camp = (Account.CampKey)Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
    /// <summary>
    /// 每日必的
    /// </summary>
    public class DailyMission : ExcelItem
    {
        /// <summary>
        /// 副本英雄列表
        /// </summary>
        public string hero { get; private set; }
        /// <summary>
        /// 基础奖励掉落
        /// </summary>
        public string rewardBase { get; private set; }
        /// <summary>
        /// 额外奖励掉落
        /// </summary>
        public string rewardMission { get; private set; }
        /// <summary>
        /// 额外奖励要求物品
        /// </summary>
        public List<string> requiredItems { get; private set; }

        public override bool FillData(Queue<string> data)
        {
            // A DailyMission row has six cells: three scalar cells, then three required-item
            // cells.
            if (data.Count != 6) return false;
            hero = data.Dequeue();
            rewardBase = data.Dequeue();
            rewardMission = data.Dequeue();
            requiredItems = new List<string>();
            // Empty cells are still added, so requiredItems always has exactly three entries.
            for (int i = 0; i < 3; i++)
            {
                requiredItems.Add(data.Dequeue());
            }
            return true;
        }
    }
    /// <summary>
    /// 新手引导时给予玩家的钥匙
    /// </summary>
    public class TutorKey : ExcelItem
    {
        /// <summary>
        /// 钥匙用语战场时添加的buffID
        /// </summary>
        public string[] keys { get; protected set; }
        /// <summary>
        /// 在添加钥匙时需要完成的进度
        /// </summary>
        public int level { get; protected set; }
        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 2) return false;
            // Strips every double quote, then splits on commas, so a cell of a,b gives two keys.
            // An empty cell gives one empty key, and spaces after commas are kept.
            keys = data.Dequeue().Replace("\"", "").Split(',');
            level = Convert.ToInt32(data.Dequeue());
            return true;
        }
    }
}
