/*
 * Holds the saved state of a room, created from its config with empty troll and gadget slot lists.
 * Cfg casts the inherited config, and GetCost reads BaseInput from the current level.
 */
using UnityEngine;
using QuadaTix.Framework;

[System.Serializable]
public class RoomData : WorkData
{
    public RoomData(RoomConfig config)
    {
        ConfigID = config.ID;
        trollSlots = new BaseDataSlots();
        gadgetSlot = new BaseDataSlots();
    }

    public int GetCost()
    {
        return ((RoomConfig)MonoSingleton<Config>.Instance.GetConfig(ConfigID)).Level[Level].BaseInput;
    }

    public RoomConfig Cfg
    {
        get
        {
            return (RoomConfig)BaseCfg;
        }
    }
}
