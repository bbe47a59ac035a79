/*
 * Starts the step when an upgrade brings any config that resolves to a PrankConfig to exactly
 * level 25. The close button ends it.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep19Every25LevelView : TutorialView
{
    [SerializeField] private Button CloseButton;

    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUpgrade += OnUpgrade;

        CloseButton.onClick.AddListener(() => TutorialEnd());
    }

    private void OnUpgrade(string configID, int level)
    {
        // The type test skips upgrades of configs that are not pranks.
        if (MonoSingleton<Config>.Instance.GetConfig(configID) is PrankConfig)
        {
            // Only an exact match counts, so level 50 does not start the step.
            if (level == 25)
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
