/*
 * Turns the server-adjusted clock into a repeating cycle of 24 ten-minute terms, each split into
 * 15 days.
 */
using System;

namespace elnovik
{
	public class SolarTermBase
    {
		/// <summary>
        /// 十五天的间隔时间（十分钟 秒单位）
        /// </summary>
		public const int timeScale = 600; 

        /// <summary>
        /// 服务器与各本地时间间隔
        /// </summary>
        public static TimeSpan serverTimeSpan = new TimeSpan(0);

        public static int index
        {
            get
            {
                DateTime n = DateTime.Now + serverTimeSpan;
                // At 13:47, 13*3600/600 = 78 and 78 % 24 = 6, plus 47*60/600 = 4, giving 10. index
                // runs 0 to 23 and repeats every four hours.
                int day = n.Hour * 3600 / timeScale % 24;
                int count = n.Minute * 60 / timeScale;
                return day + count;
            }
        }

        public static int days
        {
            get
            {
                DateTime n = DateTime.Now + serverTimeSpan;
                // At 13:47:30, the time into the block is 420 + 30 = 450 seconds, and 450*15/600
                // gives day 11. Each day lasts 40 seconds, so days runs 0 to 14.
                int factor = n.Minute * 60 % timeScale + n.Second;
                int t = 15;
                return factor * t / timeScale;
            }
        }
    }
}
