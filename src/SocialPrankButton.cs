/*
 * Drives one prank button in two modes chosen by Data.Owned: before the prank is owned, the button
 * shows its price and unlocks it; afterwards, it shares the prank for rewards. Data must be set
 * before UpdateButtonUI runs. UpdateButtonUI must run again after ownership changes, because it
 * rebinds the click handler. Both Unlock and Share finish by invoking the static View.UpdateView.
 */
using System.Collections.Generic;
using I2.Loc;
using QuadaTix.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unlocks a social prank, then shares it for its rewards once its cooldown is over.
/// </summary>
public class SocialPrankButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI ButtonText;

    public SocialPrankData Data { get; set; }

    private Button Btn
    {
        get { return GetComponent<Button>(); }
    }

    public bool CanUnlock()
    {
        return !Data.Owned
            && MonoSingleton<PlayerManager>.Instance.HasRightLevel(Data.Cfg)
            && MonoSingleton<PlayerManager>.Instance.HasEnough(Data.Cfg.UnlockCurrency, Data.Cfg.UnlockPrice);
    }

    public void UpdateButtonUI()
    {
        // Clearing the listeners keeps exactly one handler per click; otherwise each refresh would
        // add another Unlock or Share.
        Btn.onClick.RemoveAllListeners();
        if (!Data.Owned)
        {
            ButtonText.text = ConvertNumber.ToText(Data.Cfg.UnlockPrice) + " " + Data.Cfg.UnlockCurrency.GetTMPTag();
            Btn.interactable = CanUnlock();
            Btn.onClick.AddListener(Unlock);
        }
        else
        {
            ButtonText.text = ScriptLocalization.Get("Share");
            Btn.interactable = true;
            Btn.onClick.AddListener(Share);
        }
    }

    private void Unlock()
    {
        // The unlock conditions are checked again at click time, and a false result from
        // PayCurrency also stops the unlock before ownership is set.
        if (!CanUnlock() || !MonoSingleton<PlayerManager>.Instance.PayCurrency(Data.Cfg.UnlockCurrency, Data.Cfg.UnlockPrice))
            return;

        Data.Owned = true;
        MonoSingleton<EventManager>.Instance.FireUnlock(Data.ConfigID);
        View.UpdateView();
    }

    private void Share()
    {
        var now = ServerTime.GetCurrentSyncedTime();
        // The cooldown is enforced only here, since the button stays interactable while shared.
        // For example, with CoolDownTime 3600 and a last share 1800 seconds ago, 1800 < 3600, so
        // the click does nothing.
        if ((now - Data.GetStartTime()).TotalSeconds < Data.Cfg.CoolDownTime)
            return;

        Data.SetStartTime(now);
        MonoSingleton<PlayerManager>.Instance.Data.PlayerStats.ClickbaitsShared++;
        MonoSingleton<EventManager>.Instance.FireSocialPrankShared();

        // Rewards are keyed by currency, so two rewards in the same currency keep only the later
        // amount instead of adding up.
        var rewards = new Dictionary<CurrencyConfig, double>();
        foreach (var reward in Data.Cfg.rewards)
        {
            rewards[reward.Currency] = reward.amount;
        }
        ((PrankRewardView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.PrankReward).View).RewardPlayer(rewards);
        View.UpdateView();
    }
}
