/*
 * After every currency change, checks whether the configured prank is affordable at its unlock
 * price and allowed by the player's level. If it is, all listed scroll rects go to the top and the
 * step starts. The step ends once the prank appears in the player's pranks, or on an unlock event
 * for its ID.
 */
using QuadaTix.Framework;
using UnityEngine;

public class TutorialStep08BuildNewPrankView : TutorialView
{
    [SerializeField] private PrankConfig prankConfig;

    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnCurrencyChange += OnCurrencyChange;
        MonoSingleton<EventManager>.Instance.OnUnlock         += OnUnlock;
    }

    private void OnCurrencyChange(string configID, double amount)
    {
        // Ownership is tested first and for any currency, so owning the prank ends the step before
        // affordability is checked.
        if (MonoSingleton<PlayerManager>.Instance.Data.Pranks.Find(item => item.ConfigID == prankConfig.ID) != null)
        {
            TutorialEnd();
            return;
        }

        if (MonoSingleton<PlayerManager>.Instance.HasEnough(prankConfig.UnlockCurrency, prankConfig.UnlockPrice) &&
            MonoSingleton<PlayerManager>.Instance.HasRightLevel(prankConfig))
        {
            // A vertical normalized position of 1 is the top of a ScrollRect.
            foreach (var scrollRect in scrollRects) scrollRect.verticalNormalizedPosition = 1f;
            TutorialStart();
        }
    }

    private void OnUnlock(string configID)
    {
        if (configID == prankConfig.ID) TutorialEnd();
    }

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnCurrencyChange -= OnCurrencyChange;
        MonoSingleton<EventManager>.Instance.OnUnlock         -= OnUnlock;
    }
}
