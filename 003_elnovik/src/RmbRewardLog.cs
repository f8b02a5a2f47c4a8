using System;

namespace elnovik
{
    /// <summary>
    /// 充值奖励日志
    /// </summary>
    public class RmbRewardLog
    {
        /// <summary>
        /// The setters store values without checks, so zero, negative or repeated IDs are all
        /// accepted.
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

        private int _chooseId;
        /// <summary>
        /// 领取的等级
        /// </summary>
        public int ChooseId
        {
            get { return _chooseId; }
            set { _chooseId = value; }
        }

        /// <summary>
        /// Left unset, CreateTime reads as DateTime.MinValue with Kind Unspecified.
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
