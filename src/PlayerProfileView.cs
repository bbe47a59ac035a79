/*
 * Builds the profile popup: a name field bound to player data and a grid of avatar buttons, one
 * per avatar config, ordered by required level. Each AvatarView decides from the player's level
 * whether it is unlocked and raises a flag when it turns from locked to unlocked.
 * PlayerProfileView takes a baseline count of unlocked avatars when built and moves it up on each
 * show. Its badge shows how many avatars were unlocked beyond that baseline, and View.UpdateView
 * refreshes the states and the badge.
 */
using I2.Loc;
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class AvatarView : MonoBehaviour
{
    [SerializeField]
    private Transform Locked = null;
    [SerializeField]
    public Transform Flag = null;

    [SerializeField]
    private Image AvatarImage = null;

    [SerializeField]
    private TMPro.TextMeshProUGUI LevelNeededText = null;

    Button button;
    /// <summary>
    /// Holds whether the previous UpdateState found the avatar locked, so Flag lights only on a
    /// change from locked to unlocked.
    /// </summary>
    bool wasLocked;
    bool unlocked;


    AvatarConfig config;
    public bool Unlocked { get { return unlocked; } }
    public AvatarConfig Config { get { return config; } }

    public void Init(AvatarConfig config)
    {
        button = GetComponent<Button>();
        this.config = config;
        SetImage(config.Sprite);
        // Cleared before the first UpdateState, so avatars that are already unlocked at start get
        // no flag.
        wasLocked = false;
        UpdateState();

        button.onClick.AddListener(SetAvatar);

        // For example, with PlayerLevelNeeded 5, the [N] in the localized text becomes 5.
        LevelNeededText.text = ScriptLocalization.Get("LEVELNEEDED").Replace("[N]", config.PlayerLevelNeeded.ToString());

        // Rebuilds the level text on every localize event so that it follows language changes.
        LocalizationManager.OnLocalizeEvent += () =>
        {
            LevelNeededText.text = ScriptLocalization.Get("LEVELNEEDED").Replace("[N]", config.PlayerLevelNeeded.ToString());
        };
    }

    void SetImage(Sprite sprite)
    {
        AvatarImage.sprite = sprite;
    }

    public bool UpdateState()
    {
        unlocked = MonoSingleton<PlayerManager>.Instance.HasRightLevel(config);
        if (unlocked)
        {
            button.interactable = true;
            Locked.gameObject.SetActive(false);

            if (wasLocked)
            {
                // The flag is only switched on here; PlayerProfileView.onHide switches every flag
                // off.
                Flag.gameObject.SetActive(true);
            }
        }
        else
        {
            button.interactable = false;
            Locked.gameObject.SetActive(true);
        }

        wasLocked = !unlocked;

        return unlocked;
    }

    public void SetAvatar()
    {
        // A button that is not interactable ignores clicks, so this runs from the button only
        // while UpdateState finds the avatar unlocked.
        MonoSingleton<PlayerManager>.Instance.Data.CurrentAvatar = config.ID;
    }

}

public class PlayerProfileView : PopUpView
{
    [SerializeField]
    private GameObject AvatarPrefab = null;
    [SerializeField]
    private Transform Container = null;

    [SerializeField]
    private TMPro.TMP_InputField inputField = null;

    private List<AvatarView> avatarViews;

    [SerializeField]
    private Transform Notification = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI NotificationCounter = null;

    /// <summary>
    /// The count of unlocked avatars already treated as seen; the badge shows the current count
    /// minus this one.
    /// </summary>
    int startUnlocked = 0;
    int newUnlocked = 0;

    public void Init()
    {
        InitUI();

        // UpdateAvatarList runs on each View.UpdateView broadcast.
        View.UpdateView += UpdateAvatarList;
    }

    void InitUI()
    {
        // Every edit to the field writes the name straight to player data.
        inputField.onValueChanged.AddListener((string x) =>
        {
            SetName();
        });

        var children = Container.childCount;
        for (int i = 0; i < children; i++)
        {
            Destroy(Container.GetChild(i).gameObject);
        }

        avatarViews = new List<AvatarView>();

        GameObject newAvatar;
        foreach (var item in MonoSingleton<Config>.Instance.AvatarConfigs)
        {
            newAvatar = Instantiate(AvatarPrefab, Container);
            var avatarView = newAvatar.GetComponent<AvatarView>();
            avatarView.Init(item);
            avatarViews.Add(avatarView);
        }

        // Sorting runs before the baseline count and the first badge update; the count itself does
        // not depend on order.
        SortViewList();
        CountUnlocked();

        UpdateName();
        UpdateAvatarList();
    }

    private void SortViewList()
    {
        // By level needed, and within a level by ID, as List.Sort does not keep equal items in place.
        avatarViews.Sort((a, b) => { return a.Config.PlayerLevelNeeded != b.Config.PlayerLevelNeeded ? a.Config.PlayerLevelNeeded.CompareTo(b.Config.PlayerLevelNeeded) : a.Config.ID.CompareTo(b.Config.ID); });

        // Moving each view to the last sibling in sorted order makes the layout order match the
        // list order.
        foreach (var item in avatarViews)
        {
            item.transform.SetAsLastSibling();
        }

        UpdateAvatarStates();
    }

    void UpdateAvatarStates()
    {
        foreach (var item in avatarViews)
        {
            item.UpdateState();
            item.transform.SetAsLastSibling();
        }
    }

    void CountUnlocked()
    {
        foreach (var item in avatarViews)
        {
            if (item.Unlocked)
            {
                // Adds to a field that starts at zero, and InitUI is the only caller.
                startUnlocked++;
            }
        }
    }

    void UpdateAvatarList()
    {
        UpdateAvatarStates();
        UpdateNotifications();
    }

    void UpdateName()
    {
        // Skipped while the field has focus, so the player's typing is not overwritten.
        if (!inputField.isFocused)
        {
            inputField.text = MonoSingleton<PlayerManager>.Instance.Data.PlayerName;
        }
    }

    void UpdateNotifications()
    {
        newUnlocked = 0;
        foreach (var item in avatarViews)
        {
            if (item.Unlocked)
            {
                newUnlocked++;
            }
        }
        // For example, 6 unlocked now against a baseline of 4 gives a badge of 2; zero or less
        // hides the badge.
        newUnlocked -= startUnlocked;
        Notification.gameObject.SetActive(newUnlocked > 0);
        NotificationCounter.text = newUnlocked.ToString();
    }

    void SetName()
    {
        MonoSingleton<PlayerManager>.Instance.Data.PlayerName = inputField.text;
    }

    public override void onShow()
    {
        base.onShow();
        // Moves the last counted new unlocks into the baseline, so opening the popup marks them
        // seen; for example, baseline 4 plus 2 new gives 6, and the following update shows 0.
        startUnlocked += newUnlocked;
        UpdateName();
        UpdateAvatarList();
    }

    public override void onHide()
    {
        base.onHide();
        foreach (var item in avatarViews)
        {
            // Clears every unlock flag, so flags show only for changes found while the popup is
            // closed or open.
            item.Flag.gameObject.SetActive(false);
        }
    }
    public override void onRefresh()
    {
    }
}
