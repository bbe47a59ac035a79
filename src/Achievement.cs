/*
 * Defines achievement entries that, once Init runs, listen to EventManager events and report
 * completion through Unity's Social API. Init uses AchievementType to pick one event and hooks a
 * handler to it. The handler compares a PlayerManager stat, a config ID or a work level against
 * BaseTarget or RoomPrankConfig. A match calls Unlock, which logs and reports full progress under
 * the running platform's ID, and Reset reports zero the same way. No unlocked flag is kept, so the
 * handler stays subscribed and Unlock runs again whenever the condition matches again.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using QuadaTix.Framework;

[Serializable]
public class DeviceInfo
{

}
[Serializable]
public class Achievement
{
    public string Description;
    [SerializeField]
    AchievementType AchievementType;
    [SerializeField]
    WorkConfig RoomPrankConfig;
    [SerializeField]
    private string GooglePlayID;
    [SerializeField]
    private string GameCenterID;
    [Header("Achievement Target")]
    public double BaseTarget;

    public void Init()
    {
        // Every branch adds a handler and none removes it, so calling Init twice on one entry
        // doubles its handlers. A type with no case here subscribes nothing and never unlocks.
        switch (AchievementType)
        {
            case AchievementType.PranksUnlocked:
                {
                    EventManager.Instance.OnUnlock += (string configID) =>
                    {
                        // Exact equality, not >=, so the unlock fires only on the event where the
                        // stat equals BaseTarget. A stat that is already above the target, or that
                        // jumps past it between events, never triggers it.
                        if (PlayerManager.Instance.Data.PlayerStats.PranksUnlocked == BaseTarget)
                        {
                            Unlock();
                        }
                    };
                    break;
                }
            case AchievementType.PranksUpgraded:
                {
                    EventManager.Instance.OnUpgrade += (string configID, int level) =>
                    {
                        if (PlayerManager.Instance.Data.PlayerStats.PrankUpgrades == BaseTarget)
                        {
                            Unlock();
                        }
                    };
                    break;
                }
            case AchievementType.TrollsHired:
                {
                    // This case and GadgetsBought below both listen to OnBuyItem, and each checks
                    // its own stat, HelperHired here.
                    EventManager.Instance.OnBuyItem += (HelperConfig a) =>
                    {
                        if (PlayerManager.Instance.Data.PlayerStats.HelperHired == BaseTarget)
                        {
                            Unlock();
                        }
                    };
                    break;
                }
            case AchievementType.ClickbaitsShared:
                {
                    EventManager.Instance.OnSocialPrankShared += () =>
                    {
                        if (PlayerManager.Instance.Data.PlayerStats.ClickbaitsShared == BaseTarget)
                        {
                            Unlock();
                        }
                    };
                    break;
                }
            case AchievementType.QuestsCollected:
                {
                    EventManager.Instance.OnQuestDone += (string a) =>
                    {
                        if (PlayerManager.Instance.Data.PlayerStats.QuestsCollected == BaseTarget)
                        {
                            Unlock();
                        }
                    };
                    break;
                }
            case AchievementType.GadgetsBought:
                {
                    EventManager.Instance.OnBuyItem += (HelperConfig a) =>
                    {
                        // This case is driven by OnBuyItem but compares the GadgetsUsed stat.
                        if (PlayerManager.Instance.Data.PlayerStats.GadgetsUsed == BaseTarget)
                        {
                            Unlock();
                        }
                    };
                    break;
                }
            case AchievementType.PrankXUnlocked:
                {
                    EventManager.Instance.OnUnlock += (string configID) =>
                    {
                        // Matches the unlocked config's ID instead of a count, and RoomXUnlocked
                        // below uses the same check.
                        if (configID == RoomPrankConfig.ID)
                        {
                            Unlock();
                        }
                    };
                    break;
                }
            case AchievementType.RoomXUnlocked:
                {
                    EventManager.Instance.OnUnlock += (string configID) =>
                    {
                        if (configID == RoomPrankConfig.ID)
                        {
                            Unlock();
                        }
                    };
                    break;
                }
            case AchievementType.PrankIsLevel:
                {
                    EventManager.Instance.OnUpgrade += (string configID, int level) =>
                    {
                        // Reads the stored level through GetWorkDataById and ignores the event's
                        // level argument. With BaseTarget 5 it unlocks when the stored Level is 4
                        // as the event fires.
                        if (PlayerManager.Instance.GetWorkDataById(configID).Level + 1 == BaseTarget)
                        {
                            Unlock();
                        }

                    };
                    break;
                }
            case AchievementType.RoomIsLevel:
                {
                    EventManager.Instance.OnUpgrade += (string configID, int level) =>
                    {
                        if (PlayerManager.Instance.GetWorkDataById(configID).Level + 1 == BaseTarget)
                        {
                            Unlock();
                        }

                    };
                    break;
                }
        }

    }

    /// <summary>
    /// Reports progress 100 for the current platform's ID: GooglePlayID on Android and GameCenterID
    /// on iPhone. On any other platform it only logs. The callbacks ignore success, so a failed
    /// report is not retried.
    /// </summary>
    private void Unlock()
    {
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        Debug.Log("#################### Achievement unlocked  - " + Description);
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");

        if (Application.platform == RuntimePlatform.Android)
        {
            Social.ReportProgress(GooglePlayID, 100f, (bool success) =>
            {
            });
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {  
            Social.ReportProgress(GameCenterID, 100f, (bool success) => {  
            });  
        }
        
    }

    /// <summary>
    /// Sends progress 0 under the same platform IDs and leaves the handlers subscribed by Init in
    /// place.
    /// </summary>
    public void Reset()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Social.ReportProgress(GooglePlayID, 0, (bool success) =>
            {
            });
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {  
            Social.ReportProgress(GameCenterID, 0, (bool success) => {  
            });  
        }
    }
}
