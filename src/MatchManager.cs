/*
 * Init adds an empty handler for gameplay status changes; each Init call adds another
 * subscription.
 */
using UnityEngine;
using QuadaTix.Framework;

public class MatchManager : Singleton<MatchManager>
{
    public void Init()
    {
        Events.Instance.OnGameplayStatusChange += GameplayStatusChange;
    }

    void GameplayStatusChange(GameplayStatus oldMatchStatus, GameplayStatus newMatchStatus)
    {
    }
}
