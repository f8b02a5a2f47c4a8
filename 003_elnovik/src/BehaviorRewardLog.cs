using System;

namespace elnovik
{
    /// <summary>
    /// 行为奖励日志
    /// </summary>
    public class BehaviorRewardLog
    {
        /// <summary>
        /// Equals is not overridden, so two records with equal fields still compare unequal.
        /// Comparing instances does not catch duplicate claims.
        /// </summary>
        private int _id;
        /// <summary>
        /// 编号(自增)
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _account;
        /// <summary>
        /// 账号ID
        /// </summary>
        public int Account
        {
            get { return _account; }
            set { _account = value; }
        }

        private int _behaviorRewardId;
        /// <summary>
        /// 行为奖励ID
        /// </summary>
        public int BehaviorRewardId
        {
            get { return _behaviorRewardId; }
            set { _behaviorRewardId = value; }
        }

        /// <summary>
        /// Left unset, CreateTime reads as DateTime.MinValue.
        /// </summary>
        private DateTime _createTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }
    }
}
