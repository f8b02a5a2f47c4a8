using System;

namespace elnovik
{
    /// <summary>
    /// An account's random-war record, and the avoid-war times that the server sets.
    /// </summary>
    public class Competition : ICloneable
    {
        public int score { get; set; }
        public int win { get; set; }
        public int lose { get; set; }
        /// <summary>
        /// 免战结束时间
        /// </summary>
        public DateTime avoidWarEndTime { get; set; }
        /// <summary>
        /// 免战冷却结束时间
        /// </summary>
        public DateTime avoidWarCDTime { get; set; }

        /// <summary>
        /// Every member is a value, so the copy shares nothing with this record.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
