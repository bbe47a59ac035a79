/*
 * Button under a work view that offers either unlocking or upgrading it. Every instance subscribes
 * UpdateButtonUI to the static UpdateButtonAction when Config is set, so one invoke refreshes all
 * buttons. UpdateButtonUI picks the unlock state when the view has no Data and the upgrade state
 * otherwise, setting interactivity, sprite, text colour, price and click handler from
 * PlayerManager checks.
 */
using DG.Tweening;
using System;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives instances; OnDestroy removes each handler.
    /// </summary>
    public static Action UpdateButtonAction;

    Button Btn;
    [SerializeField] protected TMPro.TextMeshProUGUI ButtonText;//SetPrice
    [SerializeField] private GameObject flag;

    [SerializeField]
    private string UpgradeSound = "Upgrade";

    [SerializeField]
    private string UnlockSound = "Unlock";

    Vector3 pos;

    private WorkConfig config;
    public BaseWorkView WorkView { get; set; }

    public WorkConfig Config
    {
        get { return config; }
        // Assigning Config subscribes the button to the shared refresh action.
        set
        {
            config = value;
            Init();
        }
    }
    void Awake()
    {
        Btn = GetComponent<Button>();
    }

    public void Init()
    {
        // Removed first, so a second Init does not refresh the button twice.
        UpdateButtonAction -= new Action(UpdateButtonUI);
        UpdateButtonAction += new Action(UpdateButtonUI);
    }

    void OnDestroy()
    {
        UpdateButtonAction -= new Action(UpdateButtonUI);
    }

    /// <summary>
    /// Only refreshes if Config was set before Start.
    /// </summary>
    private void Start()
    {
        if (Config != null)
        {
            UpdateButtonUI();
        }

    }

    private void AnimateButton()
    {
        // Any running tween is completed first so each jump starts from a settled position.
        transform.DOComplete();
        transform.DOLocalJump(transform.localPosition, 10, 1, 0.5f);
    }

    private void SetButtonUnlock()
    {
        Btn.interactable = CanUnlock();
        // The flag is shown exactly when unlocking is possible.
        flag.SetActive(Btn.interactable);
        if (Btn.interactable)
        {
            Btn.image.sprite = Config.UnlockCurrency.BuildButtonSprite;
            ButtonText.color = Color.white;
        }
        else
        {
            Btn.image.sprite = Config.UnlockCurrency.BuildButtonSpriteDisabled;
            ButtonText.color = Color.red;
        }
        ButtonText.text = (ConvertNumber.ToText(Config.UnlockPrice)) + " " + Config.UnlockCurrency.GetTMPTag();
        Btn.onClick.RemoveAllListeners();
        // Room configs open the buy layer with this view's work as TimedWork.Selected; other
        // configs try the unlock straight away and refresh.
        if (this.config is RoomConfig)
        {
            Btn.onClick.AddListener(() =>
            {
               
                print("open room info layer");
                TimedWork.Selected = WorkView.GetComponent<TimedWork>();
                ((RoomInfoView)LayerManager.Instance.GetLayerEntry(Layer.RoomInfo).View).ShowRoomBuy((RoomConfig)this.config); 
                
            });
        }
        else
        {
            Btn.onClick.AddListener(() =>
            {
                MonoSingleton<SoundManager>.Instance.Play(UnlockSound);
                MonoSingleton<GameManager>.Instance.TryToUnlockWork(this.config, WorkView.GetComponent<TimedWork>());
                UpdateButtonUI();
            });
        }
    }

    private void SetButtonUpgrade()
    {
        // Level 299 is the top: upgrading stops there and the price text is hidden.
        Btn.interactable = CanUpgrade() && WorkView.Data.Level < 299;
        flag.SetActive(false);
        if (WorkView.Data.Level == 299)
        {
            ButtonText.gameObject.SetActive(false);
        }
        if (Btn.interactable)
        {
            Btn.image.sprite = WorkView.Data.GetUpgradeCurrency().UpgradeButtonSprite;
            ButtonText.color = Color.white;
        }
        else
        {
            Btn.image.sprite = WorkView.Data.GetUpgradeCurrency().UpgradeButtonSpriteDisabled;
            ButtonText.color = Color.red;
        }
        ButtonText.text = (ConvertNumber.ToText(WorkView.Data.GetUpgradePrice())) + " " + WorkView.Data.GetUpgradeCurrency().GetTMPTag();
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            // At levels 99 and 199 the click opens the prestige layer instead of upgrading.
            if (WorkView.Data.Level == 99 || WorkView.Data.Level == 199)
            {
                ((PrestigeView)LayerManager.Instance.GetLayerEntry(Layer.Prestige).View).ShowPrestigeLayer(WorkView.GetComponent<TimedWork>());
            }
            else
            {
                MonoSingleton<SoundManager>.Instance.Play(UpgradeSound);
                WorkView.GetComponent<TimedWork>().UpgradeWork();

                UpdateButtonUI();
            }
        });
    }


    #region UpdateButtonUI
    private void UpdateButtonUI()
    {
        // Early returns cover a view not yet assigned and a refresh arriving before Awake sets
        // Btn.
        if (WorkView == null)
        {
            return;
        }

        if (Btn == null)
        {
            return;
        }
        if (WorkView.Data == null)
        {
            SetButtonUnlock();
        }
        else
        {
            SetButtonUpgrade();
        }
    }
    #endregion

    public bool CanUnlock()
    {
        if (config == null)
        {
            Debug.LogError("NOCONFIG");
            return false;
        }

        // Unlocking needs both the right player level and enough unlock currency.
        return (MonoSingleton<PlayerManager>.Instance.HasRightLevel(config) && MonoSingleton<PlayerManager>.Instance.HasEnough(config.UnlockCurrency, config.UnlockPrice));
    }

    private bool CanUpgrade()
    {
        if (config == null)
        {
            Debug.LogError("NOCONFIG");
            return false;
        }

        // Price and currency come from the view's Data, while config is only checked for null.
        return MonoSingleton<PlayerManager>.Instance.HasEnough(WorkView.Data.GetUpgradeCurrency(), WorkView.Data.GetUpgradePrice());
    }
}
