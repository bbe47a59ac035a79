/*
 * Holds the saved state of a hired helper: whether it is in use, and a start time. Both are saved
 * as soon as they change. The config is looked up by id once and cached. The start time is stored
 * as a UTC file-time long so that it serializes as a number.
 */
using System;
using UnityEngine;

[Serializable]
public class HelperData : BaseData
{
    HelperConfig cfg;
    [SerializeField] bool inUse;
    [SerializeField] long startTime;

    public HelperData() : base()
    {
    }

    public HelperConfig Cfg
    {
        get
        {
            if (cfg == null)
            {
                cfg = (HelperConfig)QuadaTix.Framework.MonoSingleton<Config>.Instance.GetConfig(ConfigID);
            }

            return cfg;
        }
    }
    
    public bool InUse
    {
        get
        {
            return inUse;
        }
        set
        {
            inUse = value;
            QuadaTix.Framework.MonoSingleton<PlayerManager>.Instance.Data.Save();
        }
    }

    public void SetStartTime(DateTime time)
    {
        startTime = time.ToFileTimeUtc();
        QuadaTix.Framework.MonoSingleton<PlayerManager>.Instance.Data.Save();
    }

    /// <summary>
    /// A start time that was never set reads back as the file-time epoch.
    /// </summary>
    public DateTime GetStartTime()
    {
        return DateTime.FromFileTimeUtc(startTime);
    }
}
