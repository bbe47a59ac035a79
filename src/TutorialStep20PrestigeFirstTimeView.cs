/*
 * Starts the step when an upgrade brings any prank config to exactly level 100. The close button
 * ends it.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep20PrestigeFirstTimeView : TutorialView
{
    [SerializeField] private Button CloseButton;

    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUpgrade += OnUpgrade;

        CloseButton.onClick.AddListener(() => TutorialEnd());
    }

    private void OnUpgrade(string configID, int level)
    {
        // GetConfig's result is type-tested, so upgrades of configs that are not pranks are
        // ignored.
        if (MonoSingleton<Config>.Instance.GetConfig(configID) is PrankConfig)
        {
            // Only level 100 itself matches, not any level beyond it.
            if (level == 100)
            {
                TutorialStart();
            }
        }
    }

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUpgrade -= OnUpgrade;
    }
}
