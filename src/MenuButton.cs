/*
 * Briefly disables every menu button after any one is clicked. Each instance adds its Button to a
 * shared static list on Start, and a click turns all of them off for buttonDelay seconds, then on
 * again. Each instance also listens for layer changes and records the layer as the game's current
 * one when its DeactivateButtonOnLayer target is shown. The object needs both a Button and a
 * DeactivateButtonOnLayer component.
 */
using System.Collections;
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;


public class MenuButton : MonoBehaviour
{
    /// <summary>
    /// Static and shared by all instances. Buttons are added on Start and removed when destroyed.
    /// </summary>
    static List<Button> buttons = new List<Button>();
    Button btn;
    public DeactivateButtonOnLayer deactivateOnLayer;
    /// <summary>
    /// Seconds that all buttons stay disabled after a click.
    /// </summary>
    [SerializeField] float buttonDelay = 0.2f;

    private void Start()
    {
        btn = GetComponent<Button>();
        deactivateOnLayer = GetComponent<DeactivateButtonOnLayer>();
        buttons.Add(btn);
        btn.onClick.AddListener(OnClick);
        Singleton<Events>.Instance.OnLayerChange += LayerChange;
    }

    void LayerChange(Layer layer, UIAction action)
    {
        // Compares against the configured layer after mapping it through the layer manager; only
        // Show actions change CurrentLayer.
        if (layer == Singleton<LayerManager>.Instance.GetLayerEntry(deactivateOnLayer.DeactivateOnLayer).Layer)
        {
            if (action == UIAction.Show)
                MonoSingleton<GameManager>.Instance.CurrentLayer = layer;
        }
    }

    void OnClick()
    {
        StartCoroutine(DeactivateButtons());
    }

    private IEnumerator DeactivateButtons()
    {
        UpdateButtons(false);
        yield return new WaitForSeconds(buttonDelay);
        UpdateButtons(true);
        yield return null;
    }

    private void OnDisable()
    {
        // A disabled button's block coroutine stops with it, so the menu is freed here.
        UpdateButtons(true);
    }

    private void OnDestroy()
    {
        buttons.Remove(btn);
        Singleton<Events>.Instance.OnLayerChange -= LayerChange;
    }

    void UpdateButtons(bool state)
    {
        foreach (var button in buttons)
        {
            // Toggles the Button component itself, so clicks are ignored while it is off.
            button.enabled = state;
        }
    }
}
