/*
 * Stores one account's defensive troop counts for a city as five ints indexed by SoldierType, with
 * a summed total and a Clone that gives the copy its own count array but the same owner object.
 */
using System;
using System.Collections.Generic;

namespace elnovik
{
    public class Defense : ICloneable
    {
        public Account owner;
        public string city;
        int[] values = new int[5];

        /// <summary>
        /// The SoldierType value cast to int must lie in 0 to 4; any other value throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int this[SoldierType type]
        {
            get { return values[(int)type]; }
            set { values[(int)type] = value; }
        }

        public int soldier
        {
            get { int def = 0; for (int i = 0; i < values.Length; i++) def += values[i]; return def; }
        }

        public Defense(Account _owner, string _city) { owner = _owner; city = _city; }
        

        #region ICloneable 成员

        public object Clone()
        {
            Defense d = new Defense(owner, city);
            values.CopyTo(d.values, 0);
            return d;
        }

        #endregion
    }
}
