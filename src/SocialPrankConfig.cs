/*
 * Asset-menu config for a social prank: a localized description, images, currency rewards and a
 * cooldown in seconds. SocialPrankReward pairs a currency config with an amount.
 */
using System;
using I2.Loc;
using UnityEngine;

[CreateAssetMenu(fileName = "NewSocialConfig", menuName = "Config/SocialPrank", order = 1)]
public class SocialPrankConfig : UnlockableConfig
{
    [SerializeField] public string DescriptionLocaID;
    [SerializeField] public Sprite Sprite;
    [SerializeField] public Sprite ShareImage;
    [SerializeField] public SocialPrankReward[] rewards;

    [Tooltip("in seconds")] public long CoolDownTime = 10;

    public string GetDescription()
    {
        // Resolves the description through I2 Localization by its key.
        return ScriptLocalization.Get(DescriptionLocaID);
    }
}

[Serializable]
public class SocialPrankReward
{
    public CurrencyConfig Currency;
    public double amount;
}
