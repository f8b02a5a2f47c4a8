/*
 * Stake.Type lists none, right and left as 0 to 2, with Count at 3 as the number of values.
 */
using System;

namespace elnovik
{
    public class Stake
    {
        public enum Type
        {
            none = 0,
            right,
            left,
            Count
        }
    }
}
