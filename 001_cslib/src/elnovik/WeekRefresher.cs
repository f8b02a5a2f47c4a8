using System;

namespace elnovik
{
    public abstract class WeekRefresher
    {

        //start时间balabala，实现refresh抽象
        //记录周Begin时间

        public DateTime lastTime;//周
        private DateTime nextTime;

        private int dayPoint;
        private int hourPoint;

        protected abstract void Refresh();

        //周几
        public void Start(DateTime saveTime, int _dayPoint, int _hourPoint)
        {
            dayPoint = _dayPoint;
            hourPoint = _hourPoint;

            RecalcTime();

            //距离上次登录超一周，刷新
            TimeSpan timeSpan = DateTime.Now - saveTime;
            // A lastTime at or after saveTime means a reset point passed since the save.
            if (timeSpan.TotalHours >= 24 * 7 || lastTime >= saveTime)
            {
                //如果这次开机没刷新，刷
                Refresh();
            }
        }

        public void Update()
        {
            if (DateTime.Now >= nextTime)
            {
                // Moving nextTime forward before Refresh makes each reset fire once.
                RecalcTime();
                Refresh();
            }
        }

        private void RecalcTime()
        {
            DateTime now = DateTime.Now;
            // dayPoint 1 means Monday. For example, dayPoint 3 and hourPoint 5 give this week's
            // Wednesday at 05:00.
            DateTime timePoint = CalculateFirstDateOfWeek(now).Date.AddDays(dayPoint - 1).AddHours(hourPoint);
            TimeSpan oneWeek = new TimeSpan(7, 0, 0, 0);
            lastTime = timePoint >= now ? timePoint - oneWeek : timePoint;
            nextTime = timePoint <= now ? timePoint + oneWeek : timePoint;
        }

        /// <summary>
        /// Returns the Monday of someDate's week with its time of day kept, because Sunday counts
        /// as the last day.
        /// </summary>
        static public DateTime CalculateFirstDateOfWeek(DateTime someDate)
        {
            int dayofweek = (int)someDate.DayOfWeek - 1;
            // Sunday gives -1 here, so it steps back 6 days.
            if (dayofweek == -1) dayofweek = 6;
            TimeSpan dayspan = new TimeSpan(dayofweek, 0, 0, 0);
            return someDate.Subtract(dayspan);
        }
    }
}
