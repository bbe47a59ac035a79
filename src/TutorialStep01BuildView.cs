/*
 * A tutorial step that listens for unlock events and ends when the config "prank 1" is unlocked.
 */
using QuadaTix.Framework;
using UnityEngine;

public class TutorialStep01BuildView : TutorialView
{
    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUnlock += OnUnlock;
    }

    private void OnUnlock(string configID)
    {
        if(configID == "prank 1")
        {
            TutorialEnd();
        }
    }

    protected override void RemoveEvents()
    {
        // Removes TutorialStart from the first-tutorial event as well as this step's own unlock
        // handler.
        MonoSingleton<EventManager>.Instance.OnFirstTutorial -= TutorialStart;
        MonoSingleton<EventManager>.Instance.OnUnlock -= OnUnlock;
    }
}
