/*
 * Holds the saved state shared by game entities: a config id, a level and a numeric id taken from
 * the player's shared counter. Changing the level saves the player data. The config and level
 * helpers find this entity's definition through the Config singleton, and they choose the config
 * type from the runtime subclass.
 */
using System;
using QuadaTix.Framework;
using UnityEngine;

[Serializable]
public abstract class BaseData
{
    [SerializeField] string configId;
    [SerializeField] int level;

    public int uniqueId;

    /// <summary>
    /// Ids are drawn from PlayerData.nextID only while the Initializer is running; an object built
    /// at any other time keeps uniqueId 0.
    /// </summary>
    public BaseData()
    {
        if (Initializer.IsRunning && (uniqueId == 0))
            uniqueId = MonoSingleton<PlayerManager>.Instance.Data.nextID++;
    }

    public string ConfigID
    {
        get
        {
            return configId;
        }
        set
        {
            configId = value;
        }
    }

    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
            MonoSingleton<PlayerManager>.Instance.Data.Save();
        }
    }

    public T GetConfig<T>() where T : BaseConfig
    {
        return MonoSingleton<Config>.Instance.GetConfig(ConfigID) as T;
    }

    /// <summary>
    /// Indexes the matching config's Level collection with the saved level. It returns null for any
    /// subclass other than the three checked, or when the element is not a T.
    /// </summary>
    public T GetCurrentLevel<T>() where T : BaseBaseLevel
    {
        if (this is RoomData)
        {
            return GetConfig<RoomConfig>().Level[Level] as T;
        }
        else if (this is PrankData)
        {
            return GetConfig<PrankConfig>().Level[Level] as T;
        }
        else if (this is HelperData)
        {
            return GetConfig<HelperConfig>().Level[Level] as T;
        }

        return null;
    }

    /// <summary>
    /// Same lookup as GetCurrentLevel, but for an explicit level, for example to read the next
    /// level's values before upgrading.
    /// </summary>
    public T GetLevel<T>(int level) where T : BaseBaseLevel
    {
        if (this is RoomData)
        {
            return GetConfig<RoomConfig>().Level[level] as T;
        }
        else if (this is PrankData)
        {
            return GetConfig<PrankConfig>().Level[level] as T;
        }
        else if (this is HelperData)
        {
            return GetConfig<HelperConfig>().Level[level] as T;
        }

        return null;
    }
}
