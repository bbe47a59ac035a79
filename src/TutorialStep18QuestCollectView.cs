/*
 * When the Quests layer shows, looks for an active quest whose count has reached its target,
 * scrolls the lists to the top, and starts the step if such a quest exists. Any quest-done event
 * ends the step.
 */
using QuadaTix.Framework;
using UnityEngine.UI;

public class TutorialStep18QuestCollectView : TutorialView
{
    protected override void InitEvents()
    {
        Events.Instance.OnLayerChange += OnLayerChange;
        MonoSingleton<EventManager>.Instance.OnQuestDone   += OnQuestDone;
    }

    private void OnQuestDone(string configID) => TutorialEnd();

    private void OnLayerChange(Layer layer, UIAction action)
    {
        if (layer == Layer.Quests && action == UIAction.Show)
        {
            // For example, a count of 5 against a target of 5 qualifies, but 4 of 5 does not.
            var quest = MonoSingleton<PlayerManager>.Instance.Data.Quests.Find(item =>
                item.IsActive && item.GetCount() >= item.GetTarget());

            // The lists scroll even when no quest qualifies.
            foreach (var scrollRect in scrollRects) scrollRect.verticalNormalizedPosition = 1f;

            if (quest != null)
            {
                TutorialStart();
            }
        }
    }

    protected override void RemoveEvents()
    {
        Events.Instance.OnLayerChange    -= OnLayerChange;
        MonoSingleton<EventManager>.Instance.OnQuestDone -= OnQuestDone;
    }
}
