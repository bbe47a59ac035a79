/*
 * After each level-up, scans the helper configs for a gadget that the new level allows and the
 * player can afford while an ad is available, and starts the step on the first match. Opening the
 * inventory ends the step and, only if it had started, force-starts step 22.
 */
using QuadaTix.Framework;

public class TutorialStep21GadgetsActivateView : TutorialView
{
    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnAfterLevelUp  += OnAfterLevelUp;
        MonoSingleton<EventManager>.Instance.OnOpenInventory += TutorialEnd;
    }

    private void OnAfterLevelUp(ulong newLevel)
    {
        foreach (var v in MonoSingleton<Config>.Instance.HelperConfigs)
        {
            if (v.helperType == HelperType.Gadget && v.PlayerLevelNeeded <= newLevel &&
                MonoSingleton<PlayerManager>.Instance.HasEnough(v.UnlockCurrency, v.GetPrice()) &&
                MonoSingleton<AdsManager>.Instance.AdAvailable)
            {
                TutorialStart();
                // One match is enough, and break stops further gadgets from starting the step
                // again.
                break;
            }
        }
    }

    protected override void TutorialEnd()
    {
        // The started guard keeps an inventory opening that comes before this step starts from
        // chaining to step 22.
        if (!started) return;
        base.TutorialEnd();
        LayerManager.Instance.GetLayerEntry(Layer.TutorialStep22GadgetsInventory)
            .LayerConfig.GetComponent<TutorialStep22GadgetsInventoryView>().ForceStart();
    }

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnAfterLevelUp  -= OnAfterLevelUp;
        MonoSingleton<EventManager>.Instance.OnOpenInventory -= TutorialEnd;
    }
}
