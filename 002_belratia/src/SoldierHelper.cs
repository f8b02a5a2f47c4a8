using System;
using elnovik;
using UnityEngine;

public class SoldierHelper
{
    public SoldierHelper()
    {
    }

    /// <summary>
    /// Eager singleton; the helper holds no state.
    /// </summary>
    private static readonly SoldierHelper instance = new SoldierHelper();
    public static SoldierHelper Instance
    {
        get { return instance; }
    }

    //获取ico的名字
    public String GetIcon(elnovik.SoldierType type)
    {
        // Each troop type maps to a fixed icon name.
        switch (type)
        {
            case elnovik.SoldierType.sword:
                return "IcoShild";
            case elnovik.SoldierType.arrow:
                return "IcoArcher";
            case elnovik.SoldierType.lance:
                return "IcoHalberd";
            case elnovik.SoldierType.hussar:
                return "IcoCavalryMan";
            case elnovik.SoldierType.catapult:
                return "IcoBattleCar";
        }
        // Types not listed get an empty string, so callers must handle "".
        return String.Empty;
    }
}
