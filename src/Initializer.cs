/*
 * Boots the game in stages driven by SDK callbacks: Awake sets up DOTween and starts the Spil SDK,
 * and only an accepted privacy policy leads to waiting for user data, whose first arrival runs
 * Init. Init prepares player data, ads, slots, matches, tutorials and achievements, then starts
 * server time. Setting up the layer views, music, game services, purchases, the localization
 * refresh and hiding the loading screen wait for ServerTimeReady. IsRunning is a static flag, true
 * from Awake until OnDestroy.
 */
using DG.Tweening;
using I2.Loc;
using SpilGames.Unity;
using System;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Initializer : MonoSingleton<Initializer> // the bootstrapper of your game
{
    private bool isInit;
    public static bool IsRunning;

    protected override void Awake()
    {
        base.Awake();
        DOTween.Init(autoKillOnDestroy: false, recycleAllByDefault: true, logBehaviour: LogBehaviour.ErrorsOnly);

        IsRunning = true;

        // never call singletons in Awake, because there is no defined execution order

        Spil.Instance.OnPrivacyPolicyStatus += OnPrivacyPolicyStatus;
        Spil.MonoInstance.Initialize();
    }

    private void OnGameStateUpdated() {
        Init();
        // Unsubscribing after the first call keeps later user-data updates from running Init
        // again.
        Spil.Instance.OnUserDataAvailable -= OnGameStateUpdated;
    }

    private void OnPrivacyPolicyStatus(bool accepted) {
        if (accepted)    {
            // A declined policy never subscribes OnGameStateUpdated, so Init is not reached
            // through this path.
            Spil.Instance.OnUserDataAvailable += OnGameStateUpdated;
        }
    }   

    private void Init()
    {
        var data = PlayerManager.Instance.Data;
        // Player data is set up before AdsManager.Init, which its own summary says must come after
        // player data.
        data.Init();

        AdsManager.Instance.Init();

        BaseDataSlots.InitAll();

        MatchManager.Instance.Init();

        if (TutorialView.Init != null)
        {
            TutorialView.Init();
        }

        // Find returns the first unfinished step in list order, or null when every step is
        // finished, and then no step is fired.
        var step = PlayerManager.Instance.Data.Tutorials.Find(item => !item.Finished);
        if (step != null)
        {
            TutorialView.FireTutorialStep(step.Step);
        }

        if (PlayerManager.Instance.Data.FirstStart == true)
        {
            QuadaTix.Framework.MonoSingleton<EventManager>.Instance.FireFirstStart();
            // Cleared right after firing so a later Init on the same data does not fire the
            // first-start event again.
            PlayerManager.Instance.Data.FirstStart = false;
        }

        AchievementManager.Instance.Init();

        // The handler is attached before ServerTime.Instance.Init runs below, so it is already in
        // place if that call raises the ready event.
        ServerTime.ServerTimeReady += ()=>
        {
            // Each layer view is cast to its concrete type; a layer holding a view of another type
            // throws InvalidCastException here and stops the rest of this handler.
            InventoryView inventoryView = (InventoryView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.Inventory).View;
            inventoryView.Init();

            PranksView pranksView = (PranksView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.Pranks).View;
            pranksView.Init();

            IngameView ingameView = (IngameView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.Ingame).View;
            ingameView.Init();

            LevelUpView levelUpView = (LevelUpView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.LevelUp).View;
            levelUpView.Init();
            
            CurrencyBarView currencyBarView = (CurrencyBarView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.CurrencyBar).View;
            currencyBarView.Init();

            QuestsView questsView = (QuestsView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.Quests).View;
            questsView.Init();

            PlayerProfileView profileView = (PlayerProfileView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.PlayerProfile).View;
            profileView.Init();

            BackgroundCalculationManager.Instance.Init();
            PlayMusic();

            InitGameServices();

            Purchaser.Instance.Init();

            if (LanguageNeedsUpdate())
            {
                // Forces a reimport of the first localization source from its Google spreadsheet.
                LocalizationManager.Sources[0].Import_Google(forceUpdate: true);
            }

            UIManager.Instance.Switch(Layer.LoadingScreen, UIAction.Hide);

            // isInit becomes true only after every step above has run without throwing.
            isInit = true;
        };

        ServerTime.Instance.Init();
    }

    /// <summary>
    /// Returns true and stores the current time when no stamp exists or the stored stamp (UTC
    /// FileTime ticks as a string) is at least three days old; e.g. two days old gives false and
    /// leaves the stamp unchanged, four days old overwrites it and gives true.
    /// </summary>
    private bool LanguageNeedsUpdate()
    {
        if (PlayerPrefs.HasKey("lastLanguageUpdate"))
        {
            DateTime lastUpdateTime = DateTime.FromFileTimeUtc(Convert.ToInt64(PlayerPrefs.GetString("lastLanguageUpdate")));

            TimeSpan diff = DateTime.UtcNow - lastUpdateTime;

            if (diff.TotalDays < 3)
            {
                return false;
            }
        }

        PlayerPrefs.SetString("lastLanguageUpdate", DateTime.UtcNow.ToFileTimeUtc().ToString());
        return true;
    }

    private void PlayMusic()
    {
        if (SoundManager.Instance.AllowMusic)
        {
            SoundManager.Instance.Play("tr_tycoon_01", SoundManager.SoundType.Music);
        }
        // Besides the immediate play, the same track is replayed every time OnMusicPlay fires.
        SoundManager.Instance.OnMusicPlay += () =>
        {
            SoundManager.Instance.Play("tr_tycoon_01", SoundManager.SoundType.Music);
        };
    }

    public void InitGameServices(bool forceLogin = false)
    {
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = InitManager.Instance.Debug;

        // The "GPGSloggedout" key marks a failed sign-in; while it exists, startup skips Google
        // Play Games unless forceLogin is passed.
        if (forceLogin || !PlayerPrefs.HasKey("GPGSloggedout"))
        {
            // Activate the Google Play Games platform
            GooglePlayGames.PlayGamesPlatform.Activate();
        }
        else
        {
            return;
        }

        // Authenticate and register a ProcessAuthentication callback
        // This call needs to be made before we can proceed to other calls in the Social API
        Social.localUser.Authenticate(success =>
        {
            // Listeners hear the result before the key is added or removed.
            MonoSingleton<EventManager>.Instance.FireGameServiceLoggedIn(success);

            if(success && PlayerPrefs.HasKey("GPGSloggedout"))
            {
                PlayerPrefs.DeleteKey("GPGSloggedout");
            }

            // Callback that is executed when authentication has finished.
            if (!success)
            {
                Debug.Log("social auth not successfull");
                // Storing the key means the next start skips automatic sign-in until a forced
                // login succeeds and deletes it.
                PlayerPrefs.SetInt("GPGSloggedout", 1);
                return;
            }

            if (InitManager.Instance.Debug)
            {
                PrintAchievements();
            }

        });
    }

    private static void PrintAchievements()
    {
        // Fetch all achievement descriptions
        // Note that if descriptions have already been fetched, it will not do so again unless you pass true as a parameter.
        Social.LoadAchievementDescriptions(descriptions =>
        {

            // An empty description array is logged as a failure.
            if (descriptions.Length > 0)
            {
                Debug.Log("Got " + descriptions.Length + " achievement descriptions");
                // printing the found descriptions.
                string output = "Achievement Descriptions:\n";
                foreach (IAchievementDescription description in descriptions)
                {
                    output += "\t" + description.id + " " +
                        description.title + " " +
                        description.unachievedDescription + "\n";
                }
                Debug.Log(output);
            }
            else
            {
                Debug.Log("Failed to load achievement descriptions");
            }
        });
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        IsRunning = false;
    }
}
