/*
 * Each time the inventory opens, the step ends if a helper is already hired and otherwise starts.
 * Buying a helper ends it.
 */
using QuadaTix.Framework;

public class TutorialStep06HireTrollView : TutorialView
{
    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnOpenInventory += Check;
        MonoSingleton<EventManager>.Instance.OnBuyItem       += OnBuyItem;
    }

    private void Check()
    {
        if (MonoSingleton<PlayerManager>.Instance.Data.PlayerStats.HelperHired > 0)
        {
            TutorialEnd();
        }
        else
        {
            TutorialStart();
        }
    }

    /// <summary>
    /// The step ends whichever helper config was bought.
    /// </summary>
    private void OnBuyItem(HelperConfig itemConfig) => TutorialEnd();

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnOpenInventory -= Check;
        MonoSingleton<EventManager>.Instance.OnBuyItem       -= OnBuyItem;
    }
}
