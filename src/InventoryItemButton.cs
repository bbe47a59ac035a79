/*
 * Drives the single button of an inventory item through its states. Each setter picks the text,
 * sprite and click action for one situation: buying with enough or too little currency, watching
 * an ad, using an owned idle helper, or showing one in use. An in-use helper that belongs to the
 * selected job gets a remove action. The State field records the outcome and is the key that
 * CategoryTrollsView sorts by.
 */
using QuadaTix.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InventoryItemButton : MonoBehaviour
{
    /// <summary>
    /// Declaration order matters: sorting by State lists Remove first and InUse last.
    /// </summary>
    public enum ButtonState
    {
        Remove,
        Add,
        BuyNormal,
        BuyPremium,
        NotEnough,
        InUse
    }

    [SerializeField]
    private string ActivateGadgetSound = "Activate_Gadget";
    [SerializeField]
    private TextMeshProUGUI buttonText;
    [SerializeField]
    private Sprite ActiveTroll;
    [SerializeField]
    private Sprite ActiveGadget;
    [SerializeField]
    private Sprite DeactiveTroll;
    [SerializeField]
    private Sprite DeactiveGadget;
    [SerializeField]
    private Sprite WatchAd;
    public ButtonState State;
    private Button btn;

    public Button Btn
    {
        get
        {
            if (btn == null)
            {
                btn = GetComponent<Button>();
            }
            return btn;
        }
    }

    /// <summary>
    /// Only HelperConfig input is handled; other configs leave the button unchanged.
    /// </summary>
    public void SetBuy(BaseConfig baseConfig)
    {
        if (baseConfig is HelperConfig)
        {
            HelperConfig helper = (HelperConfig)baseConfig;
            if (helper.UnlockCurrency == null)
            {
                Debug.LogError(helper.ID + " unlock currency is null");
            }
            SetText(ConvertNumber.ToText(helper.GetPrice()) + " " + helper.UnlockCurrency.GetTMPTag());
            bool hasEnough = MonoSingleton<PlayerManager>.Instance.HasEnough(helper.UnlockCurrency, helper.GetPrice());
            if (hasEnough)
            {
                // State marks a trollars purchase as BuyNormal and a purchase in any other
                // currency as BuyPremium.
                if (helper.UnlockCurrency.ID == "trollars")
                {
                    State = ButtonState.BuyNormal;
                }
                else
                {
                    State = ButtonState.BuyPremium;
                }
                SetSprite(helper.UnlockCurrency.HireButtonSprite);
                buttonText.color = Color.white;
                SetAction(delegate
                {
                    MonoSingleton<PlayerManager>.Instance.BuyItem(helper);
                });
            }
            else
            {
                State = ButtonState.NotEnough;
                SetSprite(helper.UnlockCurrency.HireButtonSpriteDisabled);
                // Red is set after SetText, which resets the colour to white.
                buttonText.color = Color.red;
            }
            // Set last so that it overrides the interactable true from SetAction; without enough
            // currency the button is disabled.
            Btn.interactable = hasEnough;
        }
    }

    internal void SetWatchAd(HelperConfig helper)
    {
        SetSprite(WatchAd);
        SetText(I2.Loc.ScriptLocalization.Get("Watch Ad"));
        SetAction(delegate
        {
            MonoSingleton<AdsManager>.Instance.WatchAd();
            // These listeners are added on every click; AdsManager drops the completion listeners
            // when the ad ends.
            MonoSingleton<AdsManager>.Instance.AdCompleted.AddListener(delegate
            {
                MonoSingleton<SoundManager>.Instance.Play(ActivateGadgetSound, SoundManager.SoundType.Soundeffect);
                MonoSingleton<PlayerManager>.Instance.AddItem(helper);
            });
            MonoSingleton<AdsManager>.Instance.AdDismissed.AddListener(delegate
            {
                // Dismissing the ad hides this entry and closes the inventory layer immediately.
                base.transform.parent.gameObject.SetActive(value: false);
                MonoSingleton<UIManager>.Instance.Switch(Layer.Inventory, UIAction.Hide, 0f);
            });
        });
        // The whole parent entry is hidden while no ad is available.
        base.transform.parent.gameObject.SetActive(MonoSingleton<AdsManager>.Instance.AdAvailable);
    }

    public void SetUse(BaseData baseData)
    {
        // During the inventory upgrade status the button keeps its previous state; during the
        // plain show status it is hidden.
        if (Singleton<Events>.Instance.GameplayStatus == GameplayStatus.InventoryUpgrade)
        {
            return;
        }
        if (Singleton<Events>.Instance.GameplayStatus == GameplayStatus.InventoryShow)
        {
            base.gameObject.SetActive(value: false);
            return;
        }
        State = ButtonState.Add;
        SetText(I2.Loc.ScriptLocalization.Get("Use"));
        HelperConfig config = baseData.GetConfig<HelperConfig>();
        if (config.helperType == HelperType.Troll)
        {
            SetSprite(ActiveTroll);
        }
        else
        {
            SetSprite(ActiveGadget);
        }
        SetAction(delegate
        {
            // Assigning the helper goes through HelperManager, and the cast expects the data to be
            // HelperData.
            HelperManager.AddHelper((HelperData)baseData);
        });
    }

    public void SetInUse(BaseData baseData)
    {
        // Starts as a disabled Active button; SetAction in the remove branch re-enables it, so the
        // order of these steps matters.
        State = ButtonState.InUse;
        Btn.interactable = false;
        HelperConfig config = baseData.GetConfig<HelperConfig>();
        SetText(I2.Loc.ScriptLocalization.Get("Active"));
        if (TimedWork.Selected != null && TimedWork.Selected.HasHelper((HelperData)baseData))
        {
            State = ButtonState.Remove;
            SetText(I2.Loc.ScriptLocalization.Get("Remove"));
            SetAction(delegate
            {
                TimedWork.Selected.RemoveTroll();
            });
        }
        if (config.helperType == HelperType.Troll)
        {
            SetSprite(DeactiveTroll);
        }
        else
        {
            SetSprite(DeactiveGadget);
        }
    }

    public void SetText(string text)
    {
        // Every text change resets the colour, so a caller that wants another colour must set it
        // afterwards.
        buttonText.color = Color.white;
        buttonText.text = text;
    }

    public void SetSprite(Sprite sprite)
    {
        Btn.image.sprite = sprite;
    }

    private void SetAction(UnityAction action)
    {
        Btn.interactable = true;
        // Clearing first makes each state change replace the click action instead of adding to it.
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(delegate
        {
        });
        Btn.onClick.AddListener(action);
    }
}
