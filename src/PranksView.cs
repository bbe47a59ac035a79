/*
 * Builds one PrankView per prank config and links each to the player's saved prank data when a
 * match is found. A badge counts the pranks that can currently be unlocked, and the static
 * UpdateView action refreshes it. A once-a-second repeat sums the output per second of the
 * running, unpaused pranks into the cps text.
 */
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class PranksView : View
{
    [SerializeField]
    private Transform Container = null;
    [SerializeField]
    private GameObject PrankPrefab = null;

    [SerializeField]
    TMPro.TextMeshProUGUI cpsText = null;

    [SerializeField]
    private Transform Notification = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI NotificationCounter = null;

    List<PrankView> prankViews;

    /// <summary>
    /// Static action; Init adds UpdateUI to it, so any caller can refresh the badge by invoking it.
    /// </summary>
    public static System.Action UpdateView;

    public void Init()
    {
        InitUI();

        UpdateView += UpdateUI;
        cpsText.text = 0.ToString();
        // Called by name, first after one second and then every second.
        InvokeRepeating("UpdateCPSDisplay", 1, 1);
    }

    private void InitUI()
    {
        prankViews = new List<PrankView>();


        GameObject newPrank;

        int children = Container.childCount;

        for (int i = 0; i < children; i++)
        {
            // The first child is kept, and only the children after it are destroyed.
            if (i == 0) continue;

            Destroy(Container.GetChild(i).gameObject);
        }

        foreach (PrankConfig prankConfig in MonoSingleton<Config>.Instance.PrankConfigs)
        {
            newPrank = Instantiate(PrankPrefab, Container);
            var prankData = MonoSingleton<PlayerManager>.Instance.Data.Pranks.Find((find) =>
            {
                return find.ConfigID == prankConfig.ID;
            });

            var prankView = newPrank.GetComponent<PrankView>();

            prankViews.Add(prankView);

            // Only pranks with a saved record matched by ConfigID get TimedWork.Init.
            if (prankData != null)
            {
                prankView.GetComponent<TimedWork>().Init(prankData);
            }

            prankView.SetUnlockLevel(prankConfig.PlayerLevelNeeded);
            // Config is set before UpgradeButton.Init, and both run before prankView.Init.
            prankView.UpgradeButton.Config = prankConfig;
            prankView.UpgradeButton.Init();
            newPrank.transform.localScale = Vector3.one;
            prankView.Init();
        }
        UpdateUI();
    }

    private void UpdateUI()
    {
        var possibleUnlocks = 0;
        foreach (var item in prankViews)
        {
            if (item.CanUnlock())
                possibleUnlocks++;
        }
        Notification.gameObject.SetActive(possibleUnlocks > 0);
        NotificationCounter.text = possibleUnlocks.ToString();
    }

    void UpdateCPSDisplay()
    {
        double pps = 0;
        // With a time scale of zero, such as while the level-up popup is open, the display shows
        // 0.
        if (MonoSingleton<PlayerManager>.Instance.TimeScale != 0)
        {
            foreach (PrankView item in prankViews)
            {
                if (item.Data == null) continue;
                if (!item.Controller.IsPaused && item.Data.IsRunning)
                    pps += (item.Data.GetOutput() / (item.Controller.GetDuration() / 1000)) * MonoSingleton<PlayerManager>.Instance.TimeScale;
            }
        }
        cpsText.text = ConvertNumber.ToText(pps);
    }

    public override void onShow()
    {
    }

    public override void onHide()
    {
    }

    public override void onRefresh()
    {
    }
}
