using System;

namespace elnovik
{
    /// <summary>
    /// Deposit or transfer record. Every setter stores its value unchecked, so null Message or
    /// Target and any Num are kept as given.
    /// </summary>
    public class DepositLog
    {
        private int id;
        /// <summary>
        /// 日志ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        private int account;
        /// <summary>
        /// 本操作相关角色的'accountID'
        /// </summary>
        public int Account
        {
            get { return account; }
            set { account = value; }
        }

        private int num;
        /// <summary>
        /// 数量
        /// </summary>
        public int Num
        {
            get { return num; }
            set { num = value; }
        }

        private int type;
        /// <summary>
        /// 类型
        /// </summary>
        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        private string message;

        /// <summary>
        /// 简要备注该操作的信息
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        private string target;

        /// <summary>
        /// 本操作的交易目标
        /// </summary>
        public string Target
        {
            get { return target; }
            set { target = value; }
        }

        /// <summary>
        /// Stays DateTime.MinValue if never assigned.
        /// </summary>
        private DateTime createTime;

        /// <summary>
        /// 交易时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }
    }
}
