/*
 * Starts the vault-info step when the configured room unlocks and ends it on the close button.
 * Unlike step 11, it neither touches a back button nor chains to another step.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep14VaultInfoView : TutorialView
{
    [SerializeField] private RoomConfig roomConfig;
    [SerializeField] private Button    closeButton;

    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUnlock += OnUnlock;

        closeButton.onClick.AddListener(() => TutorialEnd());
    }

    private void OnUnlock(string configID)
    {
        if (configID == roomConfig.ID)
        {
            // Only an unlock of this room's ID starts the step.
            TutorialStart();
        }
    }

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUnlock -= OnUnlock;
    }
}
