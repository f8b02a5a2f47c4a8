/*
 * Exposes six Hero fields through byte keys 1 to 6 for the Attributes base class. Reads return the
 * boxed value, or null for an unknown key. Writes to an unknown key are ignored.
 */
using cslib;

namespace elnovik
{
    public class HeroAttributes : Attributes
    {
        public Hero owner { get; private set; }
        public HeroAttributes(Hero _owner)
        {
            owner = _owner;
        }
        protected override object GetAttribute(byte key)
        {
            switch (key)
            {
                case 1:
                    return owner.id;
                case 2:
                    return owner.starGrade;
                case 3:
                    return owner.level;
                case 4:
                    return owner.exp;
                case 5:
                    return owner.affaired;
                case 6:
                    return owner.train;
            }
            return null;
        }

        protected override void SetAttribute(byte key, object value)
        {
            switch (key)
            {
                case 1:
                    // `as` turns a value that is not a string into null instead of throwing.
                    owner.id = value as string;
                    break;
                case 2:
                    // Unboxing with (int) requires a boxed int; a long, a string or null throws
                    // instead of converting. The same applies to keys 3 to 6.
                    owner.starGrade = (int)value;
                    break;
                case 3:
                    owner.level = (int)value;
                    break;
                case 4:
                    owner.exp = (int)value;
                    break;
                case 5:
                    owner.affaired = (int)value;
                    break;
                case 6:
                    owner.train = (int)value;
                    break;
            }
        }
    }
}
