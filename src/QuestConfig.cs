/*
 * Quest asset: type, affected currency and room or prank, target with multiplier and per-level
 * addition, reward with multiplier and currency, and a priority.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewQuest", menuName = "Config/Quest", order = 1)]
public class QuestConfig : BaseConfig
{
    public Sprite Sprite;
    public QuestType QuestType;

    public CurrencyConfig affectedCurrency;
    public WorkConfig affectedRoomPrank;

    [Header("Quest Target")]
    public double BaseTarget;
    public double TargetMultiplicator;
    public double TargetAdditionPerLevel;

    [Header("Reward")]
    public double BaseReward;
    public double RewardMultiplicator;
    public CurrencyConfig RewardCurrency;
    public int priority;
}
