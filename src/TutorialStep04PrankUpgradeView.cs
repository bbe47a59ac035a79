/*
 * Starts the prank-upgrade step when the reported clicks amount equals the upgrade price of the
 * configured prank's current level. It ends the step once that prank has a level above zero, or
 * when an upgrade event for that prank arrives. Both handlers are hooked in InitEvents and
 * unhooked in RemoveEvents as a pair.
 */
using QuadaTix.Framework;
using UnityEngine;

public class TutorialStep04PrankUpgradeView : TutorialView
{
    [SerializeField] private PrankConfig prankConfig;

    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnCurrencyChange += OnCurrencyChange;
        MonoSingleton<EventManager>.Instance.OnUpgrade        += OnUpgrade;
    }

    private void OnCurrencyChange(string configID, double amount)
    {
        if (configID == "clicks")
        {
            // This is checked before the price test, so a prank that is already upgraded ends the
            // step on the next clicks change instead of starting it.
            if (MonoSingleton<PlayerManager>.Instance.GetWorkDataById(prankConfig.ID).Level > 0)
            {
                TutorialEnd();
                return;
            }

            // The doubles are compared for exact equality: with a price of 10, an amount of 10
            // starts the step, but 10.5 or 11 does not.
            if (amount == MonoSingleton<PlayerManager>.Instance.GetWorkDataById(prankConfig.ID).GetCurrentLevel<PrankLevel>().UpgradePrice)
            {
                TutorialStart();
            }
        }
    }

    private void OnUpgrade(string configID, int level)
    {
        if (configID == prankConfig.ID) TutorialEnd();
    }

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnCurrencyChange -= OnCurrencyChange;
        MonoSingleton<EventManager>.Instance.OnUpgrade        -= OnUpgrade;
    }
}
