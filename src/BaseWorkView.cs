/*
 * Drives the card for one timed work item: it draws level, stars, helper and gadget slots, a
 * progress bar and play/pause buttons from the WorkData in Data and the TimedWork on the same
 * object. Init wires the card to the upgrade button, level-change and language events, and the
 * static RefreshAll delegate, so UpdateCompleteUI redraws every initialized card at once. The card
 * stays locked until the player's level reaches the value given to SetUnlockLevel. If Init runs
 * before SetUnlockLevel, unlockLevel is still 0 and Init's check unlocks the card at once. Helper
 * slots are rebuilt on each UpdateUI, and clicking one opens the inventory filtered to a single
 * category.
 */
using System;
using I2.Loc;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class BaseWorkView : MonoBehaviour
{

    [SerializeField] protected TextMeshProUGUI Name;
    [SerializeField] protected Transform HelperContainer;
    [SerializeField] protected GameObject AddIconPrefab;
    [SerializeField] protected TextMeshProUGUI LevelText;
    [SerializeField] protected TextMeshProUGUI LevelNeededText;
    [SerializeField] protected TextMeshProUGUI TimeText;
    [SerializeField] protected TextMeshProUGUI OutcomeText;
    [SerializeField] protected TextMeshProUGUI XPText;
    [SerializeField] protected Image FillAmount;
    [SerializeField] protected Transform[] Stars;
    [SerializeField] public UpgradeButton UpgradeButton;
    [SerializeField] Transform Locked;
    [SerializeField] Transform PlayButton;
    [SerializeField] Transform PauseButton;

    [SerializeField] Transform LevelUpAnimation;

    [NonSerialized] public WorkData Data;
    /// <summary>
    /// TriggerButton invokes this delegate; the controller subscribes its own start method here, so
    /// the view does not start work itself.
    /// </summary>
    public Action StartWork;

    ulong unlockLevel;
    bool canUnlock;

    /// <summary>
    /// Static multicast delegate shared by all cards; each Init call adds that card's UpdateUI.
    /// </summary>
    public static Action RefreshAll;

    TimedWork controller;

    /// <summary>
    /// Fetches the TimedWork on the same GameObject on first use and caches it.
    /// </summary>
    public TimedWork Controller
    {
        get
        {
            if (controller == null)
                controller = GetComponent<TimedWork>();
            return controller;
        }
    }

    public static void UpdateCompleteUI()
    {
        if (RefreshAll != null)
        {
            RefreshAll();
        }
    }

    public virtual void Init()
    {
        if (UpgradeButton != null)
        {
            UpgradeButton.WorkView = this;
        }

        // Unlocks at once when the player already has the level; otherwise OnLevelChanged unlocks
        // the card later.
        if (MonoSingleton<PlayerManager>.Instance.GetCurrentLevelInfo().CurrentLevel >= unlockLevel)
            SetCanUnlock();

        // Each Init call adds another subscription, so calling Init twice would make one
        // RefreshAll redraw this card twice.
        RefreshAll += UpdateUI;


        MonoSingleton<EventManager>.Instance.OnLevelChanged += OnLevelChanged;

        MonoSingleton<EventManager>.Instance.OnLanguageChange += (a) => UpdateUI();


    }

    private void OnLevelChanged(ulong newLevel)
    {
        if (newLevel >= unlockLevel)
        {
            SetCanUnlock();
        }
    }

    /// <summary>
    /// Hides the lock overlay if one is assigned, records the unlock and redraws; subclasses may
    /// extend this.
    /// </summary>
    protected virtual void SetCanUnlock()
    {
        if (Locked != null)
            Locked.gameObject.SetActive(false);
        canUnlock = true;
        UpdateUI();
    }

    /// <summary>
    /// True only for an unlocked slot that has no WorkData yet and whose upgrade button also allows
    /// unlocking; unlike Init, this requires UpgradeButton to be assigned.
    /// </summary>
    public bool CanUnlock()
    {
        return canUnlock
            && UpgradeButton.CanUnlock()
            && Data == null;
    }

    /// <summary>
    /// Stores the required level and fills the localized text by replacing its [N] token; the
    /// handler added to the localize event refills it after each language switch.
    /// </summary>
    public void SetUnlockLevel(ulong level)
    {

        unlockLevel = level;
        LevelNeededText.text = ScriptLocalization.Get("LEVELNEEDED").Replace("[N]", unlockLevel.ToString());
        LocalizationManager.OnLocalizeEvent += () =>
        {
            LevelNeededText.text = ScriptLocalization.Get("LEVELNEEDED").Replace("[N]", unlockLevel.ToString());
        };
    }

    /// <summary>
    /// Presses are ignored without data or while the work runs, so a second press cannot start it
    /// twice.
    /// </summary>
    public virtual void TriggerButton()
    {
        if (Data == null)
            return;

        if (Data.IsRunning)
        {
            return;
        }

        StartWork();
    }

    /// <summary>
    /// LevelText is cleared before the null check, so a card without data shows no stale level.
    /// </summary>
    public virtual void UpdateUI()
    {
        LevelText.text = string.Empty;
        if (Data == null)
            return;

        // The level counts within each band of 100; for example, Level 137 shows "Level: 38" and
        // is in star band 1.
        LevelText.text = "Level: " + ((Data.Level % 100) + 1);
        LevelText.gameObject.SetActive(true);
        SetStars();

        // Storage rooms keep their animation playing unless the controller reports its cap
        // reached.
        if (Data is RoomData && (Data.BaseCfg as RoomConfig).RoomType == RoomType.Storage)
            SetAnimationPlay(true);
        Data.Reset();

        UpdateHelperSlots();
        AnimateBar();

    }

    void AnimateBar()
    {
        // Levels 100 and 200 start a new star band, and TriggerLevelUpAnimation scales the card
        // there itself, so the punch is skipped.
        if (Data.Level == 100 || Data.Level == 200)
        {
            return;
        }
        // Kills any running tween and restores the scale first, so repeated refreshes cannot stack
        // punches and leave the card the wrong size.
        transform.DOKill();
        transform.localScale = Vector2.one;
        transform.DOPunchScale(Vector2.one * 0.1f, 1, 10, 1);
    }

    void SetStars()
    {
        // Integer division picks the band. Earlier stars show full and the star at the band fills
        // by progress within it: Level 150 gives index 1 and fill 51/100 = 0.51. Stars are only
        // switched on here, never off.
        var starIndex = Data.Level / 100;

        for (int i = 0; i < Stars.Length; i++)
        {
            if (i == starIndex)
            {
                Stars[i].gameObject.SetActive(true);
                Stars[i].gameObject.GetComponent<Image>().fillAmount = (Data.Level % 100 + 1f) / 100f;
            }
            if (i < starIndex)
            {
                Stars[i].gameObject.SetActive(true);
            }
        }
    }

    internal void SetAnimationPlay(bool state)
    {
        // Animators are frozen whenever the controller reports its cap, whatever state was
        // requested.
        if (Controller.IsCapReached())
            state = false;

        var animators = transform.GetComponentsInChildren<Animator>();
        if (animators.Length == 0)
            return;
        foreach (var animator in animators)
        {
            // Speed 1 plays the animators and 0 freezes them.
            animator.speed = Convert.ToInt32(state);
        }
    }

    protected virtual void UpdateHelperSlots()
    {
        HelperContainer.gameObject.SetActive(true);

        int helperSlotsChildCount = HelperContainer.childCount;
        for (int i = 0; i < helperSlotsChildCount; i++)
        {
            // Destroy takes effect at the end of the frame, so children can be fetched by index
            // using the count taken beforehand.
            Destroy(HelperContainer.GetChild(i).gameObject);
        }

        // Draws exactly one helper slot: empty when TrollSlots is empty, otherwise the first
        // helper's icon. Both cases open the helper inventory.
        for (int i = 0, e = 1; i < e; i++)
        {
            GameObject go;
            if (i >= Data.TrollSlots.Count)
            {
                go = SpawnPrefab();
                go.GetComponent<Button>().onClick.AddListener((OpenTrollMenu));
            }
            else
            {
                HelperConfig helperConfig = ((HelperData)Data.TrollSlots[i]).Cfg;
                go = SpawnPrefab(helperConfig.SpriteIcon);
                go.GetComponent<Button>().onClick.AddListener((OpenTrollMenu));
            }
        }

        // Draws one gadget slot. When empty, it is clickable only if some gadget config is
        // unlocked at the player's level, and it opens the gadget inventory; when filled,
        // HelperButtonView handles it.
        for (int i = 0, e = 1; i < e; i++)
        {
            GameObject go;
            if (Data.GadgetSlot.Count == 0)
            {
                go = SpawnPrefab();
                go.GetComponent<HelperButtonView>().SetAsGadget();
                go.GetComponent<Button>().interactable = MonoSingleton<PlayerManager>.Instance.HasHelperUnlocked(HelperType.Gadget);
                go.GetComponent<Button>().onClick.AddListener((OpenGadgetMenu));
            }
            else
            {
                HelperConfig helperConfig = ((HelperData)Data.GadgetSlot[0]).Cfg;
                go = SpawnPrefab(helperConfig.SpriteIcon);
                go.GetComponent<HelperButtonView>().Init((HelperData)Data.GadgetSlot[0], GetComponent<TimedWork>());
            }
        }
    }

    /// <summary>
    /// The prefab needs a child named Icon, which is shown with the given sprite or hidden when
    /// none is given.
    /// </summary>
    GameObject SpawnPrefab(Sprite sprite = null)
    {
        GameObject go = Instantiate(AddIconPrefab, HelperContainer);
        go.transform.localScale = Vector3.one;
        if (sprite != null)
        {

            go.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
            go.transform.Find("Icon").gameObject.SetActive(true);
        }
        else
        {
            go.transform.Find("Icon").gameObject.SetActive(false);
        }
        return go;
    }

    void OpenTrollMenu()
    {
        OpenMenu(Category.Trolls);
    }

    void OpenGadgetMenu()
    {
        OpenMenu(Category.Gadgets);
    }

    void OpenMenu(Category category)
    {
        // Stores this work as TimedWork.Selected before the inventory opens, filtered to the one
        // category.
        TimedWork.Selected = GetComponent<TimedWork>();
        (Singleton<LayerManager>.Instance.GetLayerEntry(Layer.Inventory).View as InventoryView).ShowOnlyCategory(new[] { category }, InventoryFilter.ShowBoth);
        MonoSingleton<UIManager>.Instance.Switch(Layer.Inventory, UIAction.Show);
        MonoSingleton<EventManager>.Instance.FireOpenInventory();
    }

    public virtual void UpdateFillAmount(float amount)
    {
        FillAmount.fillAmount = amount;
    }

    public virtual void SetPlayButton(bool state)
    {
        PlayButton.gameObject.SetActive(state);
    }

    public void SetPauseButton(bool state)
    {
        PauseButton.gameObject.SetActive(state);
    }

    public void TriggerLevelUpAnimation()
    {
        // Deactivating first restarts the animation object even when it is already active.
        LevelUpAnimation.gameObject.SetActive(false);
        LevelUpAnimation.gameObject.SetActive(true);

        if (Data.Level == 100 || Data.Level == 200)
        {
            transform.DOScale(0, 0.4f).OnComplete(() => transform.DOScale(1, 0.4f));
        }
    }
}
