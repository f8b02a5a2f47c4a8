using System;

namespace elnovik
{
    /// <summary>
    /// 行为日志
    /// </summary>
    public class BehaviorLog
    {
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

        /// <summary>
        /// Type is a bare int, with no range check and no named values in this class.
        /// </summary>
        private int _type;
        /// <summary>
        /// 行为类型
        /// </summary>
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private DateTime _createTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        /// <summary>
        /// Message starts as null, and the setter keeps null or empty strings as given, so readers
        /// must handle both.
        /// </summary>
        private string _message;
        /// <summary>
        /// 行为描述
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }
}
