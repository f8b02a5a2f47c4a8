using System;
using System.Collections.Generic;

namespace elnovik
{
    /// <summary>
    /// 排行榜数据
    /// </summary>
    [Serializable]
    public class RankingList
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 账号ID
        /// </summary>
        public int AccountID { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string Nickname { get; set; }
        /// <summary>
        /// 排行榜数值
        /// </summary>
        public string RankValue { get; set; }
        /// <summary>
        /// 排名
        /// </summary>
        public int Rank { get; set; }
        /// <summary>
        /// 排行榜类型
        /// </summary>
        public RankType Type { get; set; }
        /// <summary>
        /// 生成日期
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 当前状态
        /// </summary>
        public int State { get; set; }
        /// <summary>
        /// 阵营
        /// </summary>
        public Account.CampKey Camp { get; set; }
        /// <summary>
        /// 奖励
        /// </summary>
        public int Reward { get; set; }

        /// <summary>
        /// 刷新排名
        /// </summary>
        public virtual void RefreshRank()
        {

        }

        /// <summary>
        /// 获取所有的排行数据
        /// </summary>
        public virtual void GetRankAll()
        {

        }

        /// <summary>
        /// 排行榜数据
        /// </summary>
        public List<RankingList> RankAll = new List<RankingList>();
    }
}
