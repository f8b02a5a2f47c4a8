using System;

namespace elnovik
{
    /// <summary>
    /// 每日任务
    /// </summary>
    public class DailyMission
    {
        /// <summary>
        /// 任务状态
        /// </summary>
        public enum MissionState
        {
            /// <summary>
            /// 未开始
            /// </summary>
            UnBegin = 0,
            /// <summary>
            /// 进行中
            /// </summary>
            Begining = 1,
            /// <summary>
            /// 已完成
            /// </summary>
            End = 2,
            /// <summary>
            /// 已领奖
            /// </summary>
            Reward = 3,
        }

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

        private int _dailyMissionID;
        /// <summary>
        /// 每日任务ID
        /// </summary>
        public int DailyMissionID
        {
            get { return _dailyMissionID; }
            set { _dailyMissionID = value; }
        }

        /// <summary>
        /// A new record starts at UnBegin, the enum's zero value. Any int cast to MissionState is
        /// also stored, so a value outside 0 to 3 is kept and read back unchanged.
        /// </summary>
        private MissionState _state;
        /// <summary>
        /// 任务状态
        /// </summary>
        public MissionState State
        {
            get { return _state; }
            // Nothing here enforces the UnBegin, Begining, End, Reward sequence, so any state may
            // follow any other.
            set { _state = value; }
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
    }
}
