/*
 * Holds the saved state of a prank, created from its config with empty troll and gadget slot
 * lists. HasAutoStart reports whether any troll slot holds a helper whose config type is Troll.
 */
using UnityEngine;

[System.Serializable]
public class PrankData : WorkData
{
    public PrankData(PrankConfig config)
    {
        ConfigID = config.ID;
        TrollSlots = new BaseDataSlots();
        GadgetSlot = new BaseDataSlots();
    }

    public PrankConfig Cfg
    {
        get
        {
            return (PrankConfig)BaseCfg;
        }
    }

    public bool HasAutoStart()
    {
        for (int a = TrollSlots.Count, i = 0; i < a; ++i)
        {
            // Each TrollSlots entry is cast to HelperData, so an entry of another BaseData type
            // throws InvalidCastException.
            if (((HelperData)TrollSlots[i]).Cfg.helperType == HelperType.Troll)
            {
                return true;
            }
        }

        return false;
    }
}
