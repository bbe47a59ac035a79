/*
 * Holds the whole saved player profile as one JSON-serializable object and keeps it in the Spil
 * SDK's private game state. Init snapshots the freshly built object as the defaults and overlays
 * the saved JSON. For a returning player it then restores currency caps from config; on a first
 * start it builds the starting currencies, quests and social pranks. Most setters call Save, which
 * does nothing until Init completes and batches writes through a coroutine on the PlayerManager; a
 * few call ForceSave, which restarts that cycle at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QuadaTix.Framework;

[System.Serializable]
public class PlayerData
{
    [SerializeField] [HideInInspector] bool firstStart = true;
    [SerializeField] int tutorialStep = 0;
    [SerializeField] string playerName = "Test";
    /// <summary>
    /// Shared counter for BaseData.uniqueId. It is saved, so numbering continues across sessions.
    /// </summary>
    [SerializeField] public int nextID = 1000;
    [SerializeField] ulong level = 0;
    [SerializeField] string currentAvatar;
    [SerializeField] double xp;
    /// <summary>
    /// Not serialized, so it starts at 0 in each session until something sets it.
    /// </summary>
    float prankStarMultiplier;
    [SerializeField] bool adReady = true;

    [SerializeField] List<PrankData> pranks;
    [SerializeField] List<RoomData> rooms;
    [SerializeField] List<CurrencyData> currencies;
    [SerializeField] List<HelperData> items;
    [SerializeField] List<QuestData> quests;
    [SerializeField] List<SocialPrankData> socialPranks;
    [SerializeField] PlayerStats playerStats;
    [SerializeField] List<TutorialData> tutorials;

    public bool FirstStart
    {
        get { return firstStart; }
        set { firstStart = value; ForceSave(); }
    }

    public string PlayerName
    {
        get { return playerName; }
        set
        {
            playerName = value;
            Save();
            if (View.UpdateView != null)
                View.UpdateView();
        }
    }

    public int TutorialStep
    {
        get { return tutorialStep; }
        set { tutorialStep = value; ForceSave(); }
    }

    public bool AdReady
    {
        get { return adReady; }
        set { adReady = value; ForceSave(); }
    }

    public ulong Level
    {
        get { return level; }
        set
        {
            level = value;
            Save();
            if (View.UpdateView != null)
                View.UpdateView();

            if (View.UpdateView != null)
                View.UpdateView();
        }
    }

    public string CurrentAvatar
    {
        get { return currentAvatar; }
        set
        {
            currentAvatar = value;
            Save();

            if (View.UpdateView != null)
                View.UpdateView();
        }
    }

    public double Xp
    {
        get
        {
            return xp;
        }
        set
        {
            xp = value;
            Save();
            if (View.UpdateView != null)
                View.UpdateView();
        }
    }

    public float PrankStarMultiplier
    {
        get
        {
            return prankStarMultiplier;
        }
        set
        {
            prankStarMultiplier = value;
            BaseWorkView.UpdateCompleteUI();
            Save();
        }
    }

    public List<PrankData> Pranks
    {
        get { return pranks; }
        set { pranks = value; Save(); }
    }

    public List<RoomData> Rooms
    {
        get { return rooms; }
        set { rooms = value; Save(); }
    }

    /// <summary>
    /// No setter: the list is only filled in place, by loading or by InitCurrencies.
    /// </summary>
    public List<CurrencyData> Currencies
    {
        get { return currencies; }
    }

    public List<HelperData> Items
    {
        get { return items; }
        set { items = value; Save(); }
    }

    public List<QuestData> Quests
    {
        get { return quests; }
        set { quests = value; Save(); }
    }

    public List<SocialPrankData> SocialPranks
    {
        get { return socialPranks; }
        set { socialPranks = value; Save(); }
    }

    public PlayerStats PlayerStats
    {
        get { return playerStats; }
        set { playerStats = value; Save(); }
    }

    public List<TutorialData> Tutorials
    {
        get { return tutorials; }
        set { tutorials = value; Save(); }
    }

    bool isInit;
    /// <summary>
    /// The order matters. SetDefaults must snapshot before Load overwrites the fields, so that
    /// Reset can return to the constructed state. isInit is set last, so any Save called while
    /// loading or building defaults is skipped; that is why the first-start branch calls ForceSave.
    /// Later calls return at once.
    /// </summary>
    public void Init()
    {
        if (isInit)
        {
            return;
        }

        SetDefaults();
        Load();

        if (FirstStart == false)
        {
            SetDefaultCaps();
        }
        else
        {
            InitDefaults();
            ForceSave();
        }
        isInit = true;
    }

    /// <summary>
    /// Max is not saved, so every loaded currency gets its config's StartCap here.
    /// </summary>
    void SetDefaultCaps()
    {
        foreach(var c in currencies)
        {
            c.SetMaxSilent(((CurrencyConfig)MonoSingleton<Config>.Instance.GetConfig(c.ConfigID)).StartCap);
        }
    }

    void InitDefaults()
    {
        InitCurrencies();

        InitQuests();

        InitSocialPranks();
    }

    /// <summary>
    /// Only currencies listed in StartCurrencies are created. They follow the order of
    /// CurrencyConfigs and take the start amount and the config's StartCap.
    /// </summary>
    void InitCurrencies()
    {
        currencies.Clear();
        foreach (var cfg in MonoSingleton<Config>.Instance.CurrencyConfigs)
        {
            foreach (var startCurrency in MonoSingleton<Config>.Instance.StartCurrencies)
            {
                if (cfg.ID == startCurrency.ConfigID)
                {
                    currencies.Add(new CurrencyData(cfg.ID, startCurrency.Amount, cfg.StartCap));
                }
            }
        }
    }

    /// <summary>
    /// Replaces any loaded quests with one fresh entry per quest config; InitSocialPranks does the
    /// same for social pranks.
    /// </summary>
    void InitQuests()
    {
        quests.Clear();
        foreach (var quest in MonoSingleton<Config>.Instance.QuestConfigs)
        {
            quests.Add(new QuestData(quest.ID));
        }
    }

    void InitSocialPranks()
    {
        socialPranks.Clear();
        foreach (var socialPrank in MonoSingleton<Config>.Instance.SocialPrankConfigs)
        {
            socialPranks.Add(new SocialPrankData(socialPrank.ID));
        }
    }

    #region Save & Load

    public void Load()
    {
        string json = SpilGames.Unity.Spil.Instance.GetPrivateGameState();

        if (!string.IsNullOrEmpty(json))
        {
            // A state handed back escaped, as {\"key\"..., has its escape sequences stripped before
            // it is parsed over this object; plain JSON keeps the escapes inside its strings.
            if (json.StartsWith(@"{\"))
            {
                json = json.Replace(@"\r\n", string.Empty);
                json = json.Replace(@"\", string.Empty);
            }
            // FromJsonOverwrite replaces only the fields present in the JSON, so fields missing
            // from it keep their current values. Null or empty state leaves the object as
            // constructed.
            JsonUtility.FromJsonOverwrite(json, this);
        }
    }

    /// <summary>
    /// saving stays true from the start of a save cycle until its interval ends; savePending
    /// records that Save was called during that time.
    /// </summary>
    bool saving = false;
    bool savePending = false;
    /// <summary>
    /// Skipped until Init finishes, and throttled: while a save cycle is pending, further calls are
    /// gathered into one write at the end of the cycle.
    /// </summary>
    public void Save()
    {
        if (!isInit)
        {
            return;
        }

        if (!saving)
            MonoSingleton<PlayerManager>.Instance.StartCoroutine(DoSave());
        else
            savePending = true;
    }

    /// <summary>
    /// Stops every coroutine on the PlayerManager, then starts a new cycle. It skips the isInit
    /// check, so it writes even before Init finishes. A pending request from a stopped cycle is
    /// written when the new cycle ends.
    /// </summary>
    public void ForceSave()
    {
        MonoSingleton<PlayerManager>.Instance.StopAllCoroutines();
        MonoSingleton<PlayerManager>.Instance.StartCoroutine(DoSave());
    }

    /// <summary>
    /// Waiting for the end of the frame merges all changes made in that frame into one write. With
    /// an interval of 5 seconds, a Save at 0 s writes at once, Saves at 1 s and 3 s only set
    /// savePending, and a single write follows at 5 s.
    /// </summary>
    IEnumerator DoSave()
    {
        saving = true;

        yield return new WaitForEndOfFrame();

        WriteJSON();

        // The flag stays set for the configured interval; saves requested during it are written
        // once it ends, without starting another cycle.
        yield return new WaitForSeconds(MonoSingleton<Config>.Instance.SaveGameUpdateInSeconds);
        saving = false;
        if (savePending)
        {
            savePending = false;
            WriteJSON();
        }

        yield return null;
    }

    string defaultPlayerData;
    /// <summary>
    /// Captures the constructed object as JSON before Load, so Reset has a baseline.
    /// </summary>
    void SetDefaults()
    {
        defaultPlayerData = JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Overwrites every serialized field with the snapshot. It then sets FirstStart, whose setter
    /// force-saves, so the reset profile is written at once.
    /// </summary>
    public void Reset()
    {
        Print.Log(defaultPlayerData);
        JsonUtility.FromJsonOverwrite(defaultPlayerData, this);
        // The manager's cached level belongs to the old XP.
        MonoSingleton<PlayerManager>.Instance.lastCalcXP = -1;
        FirstStart = true;
    }

    /// <summary>
    /// Only serialized fields reach the stored JSON; prankStarMultiplier and the save flags are
    /// left out.
    /// </summary>
    void WriteJSON()
    {
        if (MonoSingleton<InitManager>.Instance.Debug)
            Debug.Log("Saving game...");

        string json = JsonUtility.ToJson(this);

        SpilGames.Unity.Spil.Instance.SetPrivateGameState(json);
    }

    /// <summary>
    /// Gives each entry still at id 0 the next counter value: with nextID 1000, two such entries
    /// get 1000 and 1001, and nextID becomes 1002.
    /// </summary>
    void SetDataIDs<T>(List<T> list) where T : BaseData
    {
        foreach (T data in list)
        {
            if (data.uniqueId == 0)
            {
                data.uniqueId = nextID++;
            }
        }
    }

    #endregion
}
