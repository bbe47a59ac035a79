using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The layer a menu button belongs to: the button cannot be pressed while that layer is shown.
/// </summary>
public class DeactivateButtonOnLayer : MonoBehaviour
{
    public Layer DeactivateOnLayer;

    private void Start()
    {
        Singleton<Events>.Instance.OnLayerChange += LayerChange;
        GetComponent<Button>().interactable = !Singleton<LayerManager>.Instance.GetLayerEntry(DeactivateOnLayer).LayerConfig.Visible;
    }

    void LayerChange(Layer layer, UIAction action)
    {
        if (layer == DeactivateOnLayer)
            GetComponent<Button>().interactable = action != UIAction.Show;
    }
}
