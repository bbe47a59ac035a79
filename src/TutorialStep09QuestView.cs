/*
 * Starts the quest step when the Quests layer shows and at least one player quest is active.
 * Pressing the close button ends it.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep09QuestView : TutorialView
{
    [SerializeField] private Button CloseButton;

    protected override void InitEvents()
    {
        Events.Instance.OnLayerChange += OnLayerChange;
        CloseButton.onClick.AddListener(() => TutorialEnd());
    }

    private void OnLayerChange(Layer layer, UIAction action)
    {
        if (layer == Layer.Quests && action == UIAction.Show)
        {
            // With no active quest, this show of the layer leaves the step unstarted.
            if (MonoSingleton<PlayerManager>.Instance.Data.Quests.Find(item => item.IsActive.Equals(true)) != null)
            {
                TutorialStart();
            }
        }
    }

    protected override void RemoveEvents()
    {
        Events.Instance.OnLayerChange -= OnLayerChange;
    }
}
