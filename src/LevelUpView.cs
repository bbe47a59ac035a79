/*
 * Shows a level-up popup that lists what the new level unlocks and which currency rewards it
 * grants, and lets the player double those rewards by watching an ad. Init subscribes to level
 * changes, and each change starts a coroutine. The coroutine waits until no other popup or
 * tutorial layer is open, wires the ad events, fills both lists and asks the UI manager to show
 * the layer. The display, the ad doubling and collection all share the rewards dictionary, so
 * doubled values are the ones granted. Showing the popup sets the player's time scale to zero, and
 * hiding restores it before firing the after-level-up event.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpView : PopUpView
{
    [SerializeField] private Transform UnlockContainer = null;
    [SerializeField] private GameObject UnlockPrefab = null;

    [SerializeField] private Transform GiftContainer = null;
    [SerializeField] private TMPro.TextMeshProUGUI Header = null;
    [SerializeField] private GameObject GiftPrefab = null;
    [SerializeField] private Button CollectButton = null;
    [SerializeField] private Button WatchAdButton = null;

    [SerializeField, Space] private Sprite PrankIcon = null;
    [SerializeField] private Sprite QuestslotIcon = null;
    [SerializeField] private Sprite SocialPrankIcon = null;

    /// <summary>
    /// Read from this object in Init and passed to the UI manager to show and hide this popup.
    /// </summary>
    private LayerConfig layerConfig;

    /// <summary>
    /// Static, so every instance reads the same flag; it is set after the show request and cleared
    /// on collect.
    /// </summary>
    public static bool isShown = false;

    /// <summary>
    /// Currency to amount for the level being shown; VideoFinished replaces it with a doubled copy,
    /// and collection reads it again.
    /// </summary>
    private Dictionary<CurrencyConfig, double> rewards;

    /// <summary>
    /// Static time scale saved by onShow so that onHide can restore it; zero means nothing has been
    /// saved.
    /// </summary>
    static float origTimeScale = 0;

    public void Init()
    {
        layerConfig = GetComponent<LayerConfig>();

        // Each call to Init adds one more handler to the level event and to both buttons.
        MonoSingleton<EventManager>.Instance.OnLevelChanged += NewLevel;

        CollectButton.onClick.AddListener(CollectRewards);

        // The ad button calls WatchAd directly, and the result comes back through AdCompleted,
        // which VideoFinished handles.
        WatchAdButton.onClick.AddListener(MonoSingleton<AdsManager>.Instance.WatchAd);
    }

    void NewLevel(ulong newLevel)
    {
        StartCoroutine(ShowLevelUp(newLevel));
    }

    void VideoFinished()
    {
        // Unsubscribes first so that a second AdCompleted cannot double the rewards again.
        MonoSingleton<AdsManager>.Instance.AdCompleted.RemoveListener(VideoFinished);
        // Builds a new dictionary instead of changing rewards while enumerating it; for example,
        // 50 of a currency becomes 100.
        var newReward = new Dictionary<CurrencyConfig, double>();
        print("------------------------------ VIDEO FINISHED");

        foreach (var item in rewards)
        {
            print("current" + " " + item.Key + ":" + item.Value);
            newReward.Add(item.Key, item.Value * 2);
            print("new" + " " + item.Key + ":" + item.Value * 2);
        }
        print("------------------------------");

        rewards = newReward;
        RefreshRewards();
        // Clears the availability and dismiss handlers added in ShowLevelUp and hides the button,
        // so a popup can be doubled only once; a fresh ad is then requested.
        MonoSingleton<AdsManager>.Instance.AdIsAvailable.RemoveAllListeners();
        MonoSingleton<AdsManager>.Instance.AdDismissed.RemoveAllListeners();
        WatchAdButton.gameObject.SetActive(false);
        MonoSingleton<AdsManager>.Instance.RequestAd();
    }

    IEnumerator ShowLevelUp(ulong newLevel)
    {
        // Polls once a second until the shared PopUpShown flag drops, then sets it at once so that
        // another waiting level-up coroutine keeps waiting.
        while (PopUpShown)
        {
            yield return new WaitForSeconds(1f);
        }
        PopUpShown = true;
        // This wait comes after the flag is set, so the flag stays raised while the tutorial is
        // open.
        while (TutorialView.TutorialLayerOpen)
        {
            yield return new WaitForSeconds(1f);
        }

        // The ad button starts hidden, appears only when AdIsAvailable fires while AdAvailable is
        // true, and hides again on dismiss.
        MonoSingleton<AdsManager>.Instance.RequestAd();
        MonoSingleton<AdsManager>.Instance.AdCompleted.AddListener(VideoFinished);
        MonoSingleton<AdsManager>.Instance.AdIsAvailable.AddListener(() =>
        {
            WatchAdButton.gameObject.SetActive(MonoSingleton<AdsManager>.Instance.AdAvailable);
        });
        MonoSingleton<AdsManager>.Instance.AdDismissed.AddListener(() =>
        {
            MonoSingleton<AdsManager>.Instance.AdIsAvailable.RemoveAllListeners();
            WatchAdButton.gameObject.SetActive(false);
        });
        WatchAdButton.gameObject.SetActive(false);

        // For level 7, the header is the localized "You Are Level" text followed by " 7!".
        Header.text = ScriptLocalization.Get("You Are Level") + " " + newLevel + "!";

        MonoSingleton<SoundManager>.Instance.Play("LevelUp", SoundManager.SoundType.Soundeffect, false, 1f, 0f, 0f);

        // Unlocks and rewards are looked up for the level passed by the event, not read from
        // player data.
        var unlocks = MonoSingleton<PlayerManager>.Instance.GetUnlockedItems(newLevel);
        RefreshUnlocked(unlocks, newLevel);
        rewards = MonoSingleton<PlayerManager>.Instance.GetRewards(newLevel);
        RefreshRewards();

        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Show, -1);
        isShown = true;

        yield return null;
    }

    private void RefreshUnlocked(List<UnlockableConfig> unlocks, ulong newLevel)
    {
        // The count is read once before the loop; Destroy takes effect at the end of the frame, so
        // GetChild(i) stays valid while the loop runs.
        var children = UnlockContainer.childCount;
        for (int i = 0; i < children; i++)
        {
            Destroy(UnlockContainer.GetChild(i).gameObject);
        }

        GameObject newUnlock;
        foreach (UnlockableConfig item in unlocks)
        {
            newUnlock = Instantiate(UnlockPrefab, UnlockContainer);
            Sprite sprite = null;

            // Checks run in order and the first match wins; prank unlocks share PrankIcon, and any
            // unmatched type gets QuestslotIcon.
            if (item is HelperConfig)
            {
                sprite = ((HelperConfig)item).SpriteIcon;
            }

            else if (item is RoomConfig)
            {
                sprite = ((RoomConfig)item).Sprite;
            }

            else if (item is AvatarConfig)
            {
                sprite = ((AvatarConfig)item).Sprite;
            }

            else if (item is PrankConfig)
            {
                sprite = PrankIcon;
            }

            else if (item is SocialPrankConfig)
            {
                sprite = ((SocialPrankConfig)item).Sprite;
            }
            else
            {
                sprite = QuestslotIcon;
            }

            // Sets the first Image and the first text component found in the new prefab instance.
            newUnlock.GetComponentInChildren<Image>().sprite = sprite;
            newUnlock.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = item.Name;
        }

        // Adds one quest slot entry for each entry in QuestSlotsNeededLevel that matches the
        // popup's level, so duplicate entries give duplicate rows.
        foreach (var item in MonoSingleton<Config>.Instance.QuestSlotsNeededLevel)
        {
            if (item == newLevel)
            {
                // These rows set only the text, so the image keeps whatever the prefab holds.
                newUnlock = Instantiate(UnlockPrefab, UnlockContainer);
                newUnlock.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = ScriptLocalization.Get("Questslot");
            }
        }
    }

    void RefreshRewards()
    {
        // Clears the old gift rows first, so calling this again after doubling replaces the rows
        // instead of adding to them.
        var children = GiftContainer.childCount;
        for (int i = 0; i < children; i++)
        {
            Destroy(GiftContainer.GetChild(i).gameObject);
        }

        GameObject newUnlock;
        foreach (KeyValuePair<CurrencyConfig, double> item in rewards)
        {
            newUnlock = Instantiate(GiftPrefab, GiftContainer);
            newUnlock.GetComponentInChildren<Image>().sprite = item.Key.Sprite;
            // Each row shows the currency's sprite and its amount formatted by
            // ConvertNumber.ToText.
            newUnlock.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = ConvertNumber.ToText(item.Value);
        }
    }

    /// <summary>
    /// Nothing is granted when rewards is null. The ad listeners are removed either way, so a late ad
    /// completion cannot double rewards that were already paid.
    /// </summary>
    void CollectRewards()
    {
        if (rewards != null)
        {
            foreach (KeyValuePair<CurrencyConfig, double> item in rewards)
            {
                MonoSingleton<PlayerManager>.Instance.AddCurrencyAmount(item.Key.ID, item.Value, true);
            }
        }
        MonoSingleton<AdsManager>.Instance.AdCompleted.RemoveListener(VideoFinished);
        // Drops the availability and dismiss handlers added in ShowLevelUp, as VideoFinished does.
        MonoSingleton<AdsManager>.Instance.AdIsAvailable.RemoveAllListeners();
        MonoSingleton<AdsManager>.Instance.AdDismissed.RemoveAllListeners();
        // The time-scale restore and the after-level-up event happen in onHide, not here.
        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Hide, -1f);
        isShown = false;
    }

    public override void onShow()
    {
        base.onShow();
        // Saves only a nonzero scale, so showing while already paused keeps the earlier saved
        // value; for example, 2 is saved, the scale becomes 0, and onHide restores 2.
        if (MonoSingleton<PlayerManager>.Instance.TimeScale != 0)
        {
            origTimeScale = MonoSingleton<PlayerManager>.Instance.TimeScale;
        }

        MonoSingleton<PlayerManager>.Instance.TimeScale = 0;
    }

    public override void onHide()
    {
        base.onHide();
        if (origTimeScale != 0)
        {
            MonoSingleton<PlayerManager>.Instance.TimeScale = origTimeScale;
        }
        // Passes the level from player data at hide time, not the level this popup displayed.
        MonoSingleton<EventManager>.Instance.FireAfterLevelUp(MonoSingleton<PlayerManager>.Instance.Data.Level);

    }
}
