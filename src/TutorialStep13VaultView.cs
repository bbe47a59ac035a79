/*
 * Starts the vault step after a currency change once the configured room is affordable, allowed by
 * the player's level, not yet owned and not hidden behind a pop-up. It ends when that check finds
 * the room already owned, or when the RoomInfo layer shows.
 */
using QuadaTix.Framework;
using UnityEngine;

public class TutorialStep13VaultView : TutorialView
{
    [SerializeField] private RoomConfig roomConfig;

    protected override void InitEvents()
    {
        Events.Instance.OnLayerChange               += OnLayerChange;
        MonoSingleton<EventManager>.Instance.OnCurrencyChange += OnCurrencyChange;
    }

    private void OnCurrencyChange(string configID, double amount)
    {
        if (MonoSingleton<PlayerManager>.Instance.HasEnough(roomConfig.UnlockCurrency, roomConfig.UnlockPrice) &&
            MonoSingleton<PlayerManager>.Instance.HasRightLevel(roomConfig))
        {
            // This is only reached when the room is affordable, so owning it does not by itself
            // end the step.
            if (MonoSingleton<PlayerManager>.Instance.Data.Rooms.Find(item => item.ConfigID == roomConfig.ID) != null)
            {
                TutorialEnd();
                return;
            }

            // Returns without starting, and a later currency change tries again.
            if (PopUpView.PopUpShown) return;

            TutorialStart();
        }
    }

    private void OnLayerChange(Layer layer, UIAction action)
    {
        if (layer == Layer.RoomInfo && action == UIAction.Show)
        {
            TutorialEnd();
        }
    }

    protected override void RemoveEvents()
    {
        Events.Instance.OnLayerChange               -= OnLayerChange;
        MonoSingleton<EventManager>.Instance.OnCurrencyChange -= OnCurrencyChange;
    }
}
