/*
 * Checks affordability and level for the configured social prank only when the SocialPranks layer
 * shows, not on currency changes. If the check passes, the step starts unless a pop-up is showing.
 * An unlock event for that prank's ID ends it.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep17SocialPrankView : TutorialView
{

    [SerializeField] private SocialPrankConfig SocialPrankConfig;

    protected override void InitEvents()
    {
        Events.Instance.OnLayerChange += OnLayerChange;
        MonoSingleton<EventManager>.Instance.OnUnlock += OnUnlock;
    }

    private void OnLayerChange(Layer layer, UIAction action)
    {
        if (layer == Layer.SocialPranks && action == UIAction.Show)
        {
            if (MonoSingleton<PlayerManager>.Instance.HasEnough(SocialPrankConfig.UnlockCurrency,
                    SocialPrankConfig.UnlockPrice)
                && MonoSingleton<PlayerManager>.Instance.HasRightLevel(SocialPrankConfig))
            {
                // A pop-up suppresses this show, and nothing retries until the layer shows again.
                if (PopUpView.PopUpShown) return;
                TutorialStart();
            }
        }
    }

    private void OnUnlock(string configID)
    {
        // Unlocks of other configs leave the step running.
        if (configID == SocialPrankConfig.ID)
        {
            TutorialEnd();
        }
    }

    protected override void RemoveEvents()
    {
        Events.Instance.OnLayerChange -= OnLayerChange;
        MonoSingleton<EventManager>.Instance.OnUnlock -= OnUnlock;
    }
}
