using System;

namespace elnovik
{
    /// <summary>
    /// Daily hero event record. Setters store values unchecked. An unset date stays
    /// DateTime.MinValue.
    /// </summary>
    public class DayAffair
    {
        private int id;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Stored as int, while DomainCity.accountID is uint, so values must be converted when
        /// copied between them.
        /// </summary>
        private int account;

        public int Account
        {
            get { return account; }
            set { account = value; }
        }

        private DateTime affairDay;

        public DateTime AffairDay
        {
            get { return affairDay; }
            set { affairDay = value; }
        }

        private int heroIndex;

        public int HeroIndex
        {
            get { return heroIndex; }
            set { heroIndex = value; }
        }

        private string heroExcelID;

        public string HeroExcelID
        {
            get { return heroExcelID; }
            set { heroExcelID = value; }
        }

        private int affairType;

        public int AffairType
        {
            get { return affairType; }
            set { affairType = value; }
        }

        private int star;

        public int Star
        {
            get { return star; }
            set { star = value; }
        }

        private DateTime createTime;

        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }
    }
}
