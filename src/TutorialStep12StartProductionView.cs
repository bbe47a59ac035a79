/*
 * Ends the start-production step when work starts on the configured room, matched by config ID.
 * Starting the step is left to other code, such as the ForceStart call made by step 11.
 */
using QuadaTix.Framework;
using UnityEngine;

public class TutorialStep12StartProductionView : TutorialView
{
    [SerializeField] private RoomConfig roomConfig;

    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnStartWork += OnStartWork;
    }

    private void OnStartWork(string configID)
    {
        if (roomConfig.ID == configID)
        {
            TutorialEnd();
        }
    }

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnStartWork -= OnStartWork;
    }
}
