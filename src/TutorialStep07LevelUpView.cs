/*
 * Starts the level-up step when the LevelUp layer shows and an ad is available. It ends through
 * the ad manager's completed or dismissed callbacks, or when that layer hides.
 */
using QuadaTix.Framework;

public class TutorialStep07LevelUpView : TutorialView
{
    protected override void InitEvents()
    {
        Events.Instance.OnLayerChange += OnLayerChange;
    }

    private void OnLayerChange(Layer layer, UIAction action)
    {
        if (layer == Layer.LevelUp && action == UIAction.Show)
        {
            // When no ad is available, this show leaves the step unstarted.
            if (MonoSingleton<AdsManager>.Instance.AdAvailable)
            {
                TutorialStart();
                // Listeners are added once per show, replacing those of an earlier show, and removed
                // with the step's events.
                MonoSingleton<AdsManager>.Instance.AdCompleted.RemoveListener(TutorialEnd);
                MonoSingleton<AdsManager>.Instance.AdDismissed.RemoveListener(TutorialEnd);
                MonoSingleton<AdsManager>.Instance.AdCompleted.AddListener(TutorialEnd);
                MonoSingleton<AdsManager>.Instance.AdDismissed.AddListener(TutorialEnd);
            }
        }
        // This branch runs independently of the Show branch, so a Hide ends the step whether or
        // not this show started it.
        if (layer == Layer.LevelUp && action == UIAction.Hide)
        {
            TutorialEnd();
        }
    }

    protected override void RemoveEvents()
    {
        Events.Instance.OnLayerChange -= OnLayerChange;
        MonoSingleton<AdsManager>.Instance.AdCompleted.RemoveListener(TutorialEnd);
        MonoSingleton<AdsManager>.Instance.AdDismissed.RemoveListener(TutorialEnd);
    }
}
