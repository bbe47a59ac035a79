/*
 * After an upgrade of "prank 1", the step ends if a helper is already hired and otherwise starts.
 * Opening the inventory always ends it.
 */
using QuadaTix.Framework;

public class TutorialStep05AddTrollView : TutorialView
{
    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUpgrade       += OnUpgrade;
        MonoSingleton<EventManager>.Instance.OnOpenInventory += TutorialEnd;
    }

    private void OnUpgrade(string configID, int level)
    {
        // Upgrades of any other config are ignored.
        if (configID == "prank 1")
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
    }

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUpgrade       -= OnUpgrade;
        MonoSingleton<EventManager>.Instance.OnOpenInventory -= TutorialEnd;
    }
}
