/*
 * Opens the exit pop-up when Escape is pressed. This happens only if no other pop-up is up and one
 * of the Ingame, Pranks, Quests, Shop or SocialPranks layers is being shown. The LayerConfig on
 * the same object identifies the layer to switch.
 */
using QuadaTix.Framework;
using UnityEngine;

public class ExitLayerView : PopUpView
{
    private LayerConfig layerConfig;
    private void Awake()
    {
        layerConfig = GetComponent<LayerConfig>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PopUpView.PopUpShown)
            {
                return;
            }
            if (Singleton<LayerManager>.Instance.GetAction(Layer.Ingame) == UIAction.Show || Singleton<LayerManager>.Instance.GetAction(Layer.Pranks) == UIAction.Show || Singleton<LayerManager>.Instance.GetAction(Layer.Quests) == UIAction.Show || Singleton<LayerManager>.Instance.GetAction(Layer.Shop) == UIAction.Show || Singleton<LayerManager>.Instance.GetAction(Layer.SocialPranks) == UIAction.Show)
            {
                MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Show);
            }
        }
    }
}
