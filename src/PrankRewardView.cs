/*
 * Shows a popup of currency rewards handed in by a caller and grants them when the player
 * collects. RewardPlayer fills the gift list at once. It then waits frame by frame until no
 * tutorial or other popup is open, and only then asks the UI manager to show the layer.
 */
using System.Collections;
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class PrankRewardView : PopUpView
{
    [SerializeField] private Transform GiftContainer = null;
    [SerializeField] private GameObject GiftPrefab = null;
    [SerializeField] private Button CollectButton = null;

    private LayerConfig layerConfig;
    bool isShown = false;

    private Dictionary<CurrencyConfig, double> rewards;

    void Start()
    {
        // Both the show and the hide calls pass this layer config to the UI manager.
        layerConfig = GetComponent<LayerConfig>();

        CollectButton.onClick.AddListener(CollectRewards);
    }

    public void RewardPlayer(Dictionary<CurrencyConfig, double> rewards)
    {
        // Stores the given dictionary, which is read again when the player collects.
        this.rewards = rewards;
        RefreshRewards();
        StartCoroutine(WaitForOtherLayers());
    }

    IEnumerator WaitForOtherLayers()
    {
        // Checks at the end of every frame; unlike LevelUpView, this coroutine does not set
        // PopUpShown itself.
        while (TutorialView.TutorialLayerOpen || PopUpShown)
        {
            yield return new WaitForEndOfFrame();
        }

        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Show, -1);

        yield return null;
    }

    void RefreshRewards()
    {
        var children = GiftContainer.childCount;
        for (int i = 0; i < children; i++)
        {
            Destroy(GiftContainer.GetChild(i).gameObject);
        }

        GameObject newUnlock;
        foreach (KeyValuePair<CurrencyConfig, double> item in rewards)
        {
            newUnlock = Instantiate(GiftPrefab, GiftContainer);
            newUnlock.GetComponentInChildren<Image>().sprite = item.Key.Sprite;
            newUnlock.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = ConvertNumber.ToText(item.Value);
        }
    }

    void CollectRewards()
    {
        // The layer is hidden before anything is granted; a null rewards grants nothing.
        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Hide, -1f);
        isShown = false;

        if (rewards != null)
        {
            foreach (KeyValuePair<CurrencyConfig, double> item in rewards)
            {
                MonoSingleton<PlayerManager>.Instance.AddCurrencyAmount(item.Key.ID, item.Value, true);
            }
        }
    }
}
