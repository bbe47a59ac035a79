/*
 * Holds the inspector-set achievement list, wires each entry's event handlers on Init, and opens
 * the native achievements screen on Android and iPhone only.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using QuadaTix.Framework;

public class AchievementManager : MonoSingleton<AchievementManager>
{
    [SerializeField]
    List<Achievement> Achievements;
    public void Init ()
    {
        foreach (var item in Achievements)
        {
            item.Init();
        }
    }

    public void ShowAchievements()
    {
        // Set before the native UI opens. The flag belongs to BackgroundCalculationManager, and
        // nothing here clears it.
        BackgroundCalculationManager.DontStartBackgroundCalc = true;

        if (Application.platform == RuntimePlatform.Android)
        {
            Social.ShowAchievementsUI();
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Social.ShowAchievementsUI();
        }
    }

}
