using elnovik.excel;
using System;

namespace elnovik
{
    /// <summary>
    /// City inside a county. Setting the owner of the county's central city also sets the county's
    /// owner. Clone is shallow, so a copy shares county, record and the heroes array.
    /// </summary>
    public class DomainCity : ICloneable
    {
        public DomainCounty county;

        public string id;
        public City record;

        //////////// dynamic data

        public State state;

        private uint _accountID;
        public uint accountID
        {
            get
            {
                return _accountID;
            }

            set
            {
                _accountID = value;

                // Needs county and county.record set before any assignment, so the constructor
                // assigns county and id first.
                if (county.record.centralCity == id)
                    county.accountID = _accountID;
            }
        }

        private string _accountNickname;
        public string accountNickname
        {
            get
            {
                return _accountNickname;
            }

            set
            {
                _accountNickname = value;

                if (county.record.centralCity == id)
                    county.accountNickname = _accountNickname;
            }
        }

        public int garrisonKey;

        public string[] heroes;

        public DomainCity(DomainCounty _county, string _id, City _record)
        {
            county = _county;
            // The city registers itself in the county under its id as soon as it is built.
            county.cities[_id] = this;

            id = _id;
            record = _record;

            // Goes through the property, so a central city also gives its county uint.MaxValue as
            // owner.
            accountID = uint.MaxValue;
            garrisonKey = int.MaxValue;
            // Six hero slots, each null until filled.
            heroes = new string[6];
        }

        public Object Clone()
        {
            return MemberwiseClone();
        }

        public enum State
        {
            Locked = 0,
            Free = 1,
            Occupied = 2
        }
    }
}
