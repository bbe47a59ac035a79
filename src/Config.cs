/*
 * Scene singleton holding global tuning values and the arrays of every config asset kind, with a
 * lookup of any asset by ID. Awake reloads the quest, avatar and social prank configs from
 * Resources, replacing what was serialized. In debug builds Update also offers cheats: a long
 * press near the bottom of the screen wipes the save and quits, and Escape in the editor raises
 * CheatTimeScale.
 */
using System;
using QuadaTix.Framework;
using UnityEngine;

public class Config : MonoSingleton<Config>
{
    /// <summary>
    /// Raised by one for each Escape press in the editor and set to 10 by TimeCheat.
    /// </summary>
    public float CheatTimeScale = 1;
    public float SaveGameUpdateInSeconds = 5f;
    public Vector2i BaseScreenSize;
    [SerializeField] private BaseReward[] rewards;

    [SerializeField] private CurrencyData[] startCurrencies;

    [SerializeField] private int baseLevelupXP = 100;
    [SerializeField] private double LevelupMultiplicator = 1.5f;
    [SerializeField] private ulong rewardLevelCap = 35;
    [SerializeField] private IAPConfig[] iapConfigs;
    [SerializeField] private CurrencyConfig[] currencyConfigs;
    [SerializeField, HideInInspector] private RoomConfig[] roomConfigs;
    [SerializeField, HideInInspector] private PrankConfig[] prankConfigs;
    [SerializeField, HideInInspector] private HelperConfig[] helperConfigs;
    [SerializeField, HideInInspector] private QuestConfig[] questConfigs;
    [SerializeField, HideInInspector] private AvatarConfig[] avatarConfigs;
    [SerializeField, HideInInspector] private SocialPrankConfig[] socialPrankConfigs;

    public ulong[] QuestSlotsNeededLevel;

    public BaseReward[] Rewards
    {
        get { return rewards; }
    }

    public CurrencyData[] StartCurrencies
    {
        get { return startCurrencies; }
    }

    public int BaseXP
    {
        get { return baseLevelupXP; }
    }

    public double LevelMulti
    {
        get { return LevelupMultiplicator; }
    }

    public ulong RewardLevelCap
    {
        get { return rewardLevelCap; }
    }

    public IAPConfig[] IapConfigs
    {
        get { return iapConfigs; }
    }

    public CurrencyConfig[] CurrencyConfigs
    {
        get { return currencyConfigs; }
    }

    public RoomConfig[] RoomConfigs
    {
        get { return roomConfigs; }
    }

    public PrankConfig[] PrankConfigs
    {
        get { return prankConfigs; }
    }

    public HelperConfig[] HelperConfigs
    {
        get { return helperConfigs; }
    }

    public QuestConfig[] QuestConfigs
    {
        get { return questConfigs; }
        set { questConfigs = value; }
    }

    public AvatarConfig[] AvatarConfigs
    {
        get { return avatarConfigs; }
        set { avatarConfigs = value; }
    }

    public SocialPrankConfig[] SocialPrankConfigs
    {
        get { return socialPrankConfigs; }
        set { socialPrankConfigs = value; }
    }

    /// <summary>
    /// Searches the arrays in a fixed order (currencies, pranks, rooms, helpers, quests, avatars,
    /// social pranks) and returns the first asset whose ID equals id. IDs are lowercased asset
    /// names compared exactly, so id must be lowercase to match, and an ID shared across kinds
    /// resolves to the earlier kind. Returns null when nothing matches; a null or empty id throws.
    /// </summary>
    public BaseConfig GetConfig(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            throw new Exception("ID is empty!!!1elf11");
        }

        foreach (var item in CurrencyConfigs)
        {
            if (item.ID == id)
                return item;
        }

        foreach (var item in PrankConfigs)
        {
            if (item.ID == id)
                return item;
        }

        foreach (var item in RoomConfigs)
        {
            if (item.ID == id)
                return item;
        }

        foreach (var item in HelperConfigs)
        {
            if (item.ID == id)
                return item;
        }

        foreach (var item in QuestConfigs)
        {
            if (item.ID == id)
                return item;
        }

        foreach (var item in AvatarConfigs)
        {
            if (item.ID == id)
                return item;
        }

        foreach (var item in AvatarConfigs)
        {
            if (item.ID == id)
                return item;
        }

        foreach (var item in SocialPrankConfigs)
        {
            if (item.ID == id)
                return item;
        }

        return null;
    }

    protected override void Awake()
    {
        base.Awake();
        LoadConfigs();
    }

    float cheatTimer = 0;

    private void Update()
    {
        if (!MonoSingleton<InitManager>.Instance.Debug)
            return;

        if (Input.GetMouseButton(0))
        {
            // Unity's mouse y counts from the bottom, so this is the lowest tenth of the screen:
            // on a 1920-pixel-high screen, y up to 192.
            if (Input.mousePosition.y <= Screen.height * 0.1f)
            {
                // The timer grows only while the press stays in that strip and is cleared on
                // release; after 3 seconds in total the save is reset and the timer starts over.
                cheatTimer += Time.deltaTime;
                if (cheatTimer >= 3f)
                {
                    ResetSavegame();
                    cheatTimer = 0;
                }

            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            cheatTimer = 0;
        }

        if (Input.GetKeyDown(KeyCode.Escape) && Application.isEditor)
        {
            CheatTimeScale++;
        }
    }

    /// <summary>
    /// Loads every asset of each type from all Resources folders, overwriting the serialized quest,
    /// avatar and social prank arrays.
    /// </summary>
    private void LoadConfigs()
    {
        questConfigs = Resources.LoadAll<QuestConfig>(string.Empty);
        avatarConfigs = Resources.LoadAll<AvatarConfig>(string.Empty);
        socialPrankConfigs = Resources.LoadAll<SocialPrankConfig>(string.Empty);
    }

    /// <summary>
    /// Resets player data and the data store, then quits after a 2-second delay through the Timer
    /// singleton.
    /// </summary>
    public void ResetSavegame()
    {
        MonoSingleton<PlayerManager>.Instance.Data.Reset();
        Singleton<DataManagement>.Instance.Reset();
        Singleton<Timer>.Instance.Add(2.0f, () =>
        {
            Print.Log("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXX", Color.red);
            Application.Quit();
        });
    }

    public void TimeCheat()
    {
        CheatTimeScale = 10;
    }
}
