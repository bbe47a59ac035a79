/*
 * Holds the saved state of a social prank: ownership, saved through the PlayerManager, and a start
 * time kept as a UTC file-time long. The config is looked up by id on first access and cached in
 * an unserialized field.
 */
using UnityEngine;
using QuadaTix.Framework;
using System;

[System.Serializable]
public class SocialPrankData : BaseData
{
    SocialPrankConfig cfg;
    [SerializeField] bool owned;
    [SerializeField] long startTime;

    public SocialPrankData(string ID)
    {
        ConfigID = ID;
    }

    public SocialPrankConfig Cfg
    {
        get
        {
            if (cfg == null)
            {
                cfg = (SocialPrankConfig)MonoSingleton<Config>.Instance.GetConfig(ConfigID);
            }

            return cfg;
        }
    }

    public bool Owned
    {
        get
        {
            return owned;
        }
        set
        {
            owned = value;
            MonoSingleton<PlayerManager>.Instance.Save();
        }
    }

    /// <summary>
    /// The timestamp survives JSON as a plain long. GetStartTime converts it back, and a value that
    /// was never set reads as the file-time epoch.
    /// </summary>
    public void SetStartTime(DateTime time)
    {
        Debug.Log("set starttime");
        startTime = time.ToFileTimeUtc();
        MonoSingleton<PlayerManager>.Instance.Data.Save();
    }

    public DateTime GetStartTime()
    {
        return DateTime.FromFileTimeUtc(startTime);
    }
}
