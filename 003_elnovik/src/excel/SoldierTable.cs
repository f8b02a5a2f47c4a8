/*
 * Finds a loaded soldier by type and level with a linear scan, returning the first match in Items
 * order or null.
 */
using cslib;

namespace elnovik.excel
{
    public class SoldierTable : Excel<Soldier>
    {
        public Soldier FindItem(SoldierType type, int level)
        {
            foreach (var item in Items)
            {
                Soldier t = item.Value;
                if (t.type == type && t.level == level)
                    return t;
            }

            return null;
        }
    }

}
