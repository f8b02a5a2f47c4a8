/*
 * Exposes a Building's fields to the Attributes base class through numeric byte keys, so attribute
 * reads and writes need no knowledge of Building. Keys 2 through 10 each map to one field, with
 * the same key used for both getting and setting. Any other key reads as null and is ignored on
 * write.
 */
using cslib;

namespace elnovik
{
    public class BuildingAttributes : Attributes
    {
        Building dl;
        public Building owner { get { return dl; } private set { dl = value; } }

        public BuildingAttributes(Building _owner)
        {
            owner = _owner;
        }

        protected override object GetAttribute(byte key)
        {
            switch (key)
            {
                case 2: return owner.excelID;
                case 3: return owner.state;
                case 4: return owner.stateTime;
                case 5: return owner.product;
                case 6: return owner.outputRatio;
                case 7: return owner.hero;
                case 8: return owner.robNum;
                case 9: return owner.holdTime;
                case 10: return owner.usedWareHouseCount;
            }
            // Unknown keys, including 0 and 1, fall through to null.
            return null;
        }

        protected override void SetAttribute(byte key, object value)
        {
            switch (key)
            {
                // The string keys (2, 5 and 7) use "as", so a value that is not a string stores
                // null instead of throwing.
                case 2: owner.excelID = value as string; break;
                case 3: owner.state = (Building.State)value; break;
                // Unboxing needs the exact boxed type: a boxed double or int passed for key 4
                // throws InvalidCastException.
                case 4: owner.stateTime = (float)value; break;
                case 5: owner.product = value as string; break;
                case 6: owner.outputRatio = (float)value; break;
                case 7: owner.hero = value as string; break;
                case 8: owner.robNum = (int)value; break;
                case 9: owner.holdTime = (float)value; break;
                case 10: owner.usedWareHouseCount = (int)value; break;
            }
        }
    }
}
