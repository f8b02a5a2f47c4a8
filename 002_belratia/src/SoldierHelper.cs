using System;
using elnovik;
using elnovik.manual;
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
            case elnovik.SoldierType.Warrior:
                return "IcoShild";
            case elnovik.SoldierType.Archer:
                return "IcoArcher";
            case elnovik.SoldierType.Soldier:
                return "IcoHalberd";
            case elnovik.SoldierType.Cavalryman:
                return "IcoCavalryMan";
            case elnovik.SoldierType.Vehicle:
                return "IcoBattleCar";
        }
        // Types not listed get an empty string, so callers must handle "".
        return String.Empty;
    }
}
