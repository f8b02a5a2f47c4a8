using System;

namespace elnovik
{
    /// <summary>
    /// Daily tax collection record with no validation on any field.
    /// </summary>
    public class DayLevyLog
    {
        private int id;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        private int account;

        public int Account
        {
            get { return account; }
            set { account = value; }
        }

        private DateTime createtime;

        public DateTime Createtime
        {
            get { return createtime; }
            set { createtime = value; }
        }

        /// <summary>
        /// Money and Loyalty are float, so they keep only about seven significant digits.
        /// </summary>
        private float money;

        public float Money
        {
            get { return money; }
            set { money = value; }
        }

        private float loyalty;

        public float Loyalty
        {
            get { return loyalty; }
            set { loyalty = value; }
        }
    }
}
