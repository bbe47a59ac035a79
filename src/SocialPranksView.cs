/*
 * Runs the social prank panel: one row per prank in the player's data, ordered by required level,
 * with a badge counting pranks that can be unlocked. Start clears placeholders, builds the rows
 * and subscribes UpdateList to the shared View.UpdateView event; UpdateList also runs when the
 * panel is shown. Each refresh spawns rows for new pranks, sorts again if any were added, updates
 * every row, then counts the badge.
 */
using System.Collections.Generic;
using TMPro;
using QuadaTix.Framework;
using UnityEngine;

public class SocialPranksView : View
{
	[SerializeField] private GameObject SocialPrankPrefab;
	[SerializeField] private Transform Container;
    [SerializeField] private Transform Notification;
    [SerializeField] private TextMeshProUGUI NotificationCounter;
    
    private List<SocialPrankView> socialPrankViews;


    public void Start()
    {
        InitUI();
        UpdateView += UpdateList;
    }

    private void InitUI()
    {
        socialPrankViews = new List<SocialPrankView>();
        // Child 0 is kept and every later child is destroyed; the count read at the start stays
        // valid because Destroy is deferred.
        for(int i = Container.childCount, j = 0; j<i; j++)
        {
            if (j == 0) continue;

            Destroy(Container.GetChild(j).gameObject);
        }

        UpdateList();
    }

    private void UpdateList()
    {
        int count = socialPrankViews.Count;
        SpawnViews();
        // Sorted only when rows were spawned, which is never during the refresh that a level-up
        // starts inside UpdateViews' loop, so that loop's list stays unchanged.
        if (socialPrankViews.Count != count)
            SortViews();
        UpdateViews();
        UpdateNotifications();
    }

    private void SpawnViews()
    {
        GameObject obj;
        foreach(SocialPrankData data in MonoSingleton<PlayerManager>.Instance.Data.SocialPranks)
        {
            //Block if SocialPrank is already in use
            if (socialPrankViews.Find(find=>find.Data == data)!=null) continue;

            obj = Instantiate(SocialPrankPrefab, Container);
            obj.transform.localScale = Vector3.one;
            SocialPrankView view = obj.GetComponent<SocialPrankView>();
            view.Data = data;

            socialPrankViews.Add(view);

            // Init runs after Data is set, because it reads Data at once.
            view.Init();
        }
    }

    private void UpdateNotifications()
    {
        int notifications = 0;
        foreach(SocialPrankView view in socialPrankViews)
        {
            // The badge counts rows whose button reports that the prank can be unlocked.
            if (view.Button.CanUnlock())
            {
                notifications++;
            }
        }

        NotificationCounter.text = notifications.ToString();
        Notification.gameObject.SetActive((notifications>0));
    }

    private void SortViews()
    {
        // Ordered by required level. List.Sort is not stable, so rows with equal levels may swap
        // places.
        socialPrankViews.Sort((a, b)=>{
            return a.Data.Cfg.PlayerLevelNeeded.CompareTo(b.Data.Cfg.PlayerLevelNeeded);
        });

        foreach(SocialPrankView view in socialPrankViews)
        {
            // Moving each row to the end in sorted order makes the on-screen order match the list.
            view.transform.SetAsLastSibling();
        }
    }

    public void RefreshCoolDowns()
    {
        foreach(var view in socialPrankViews)
        {
            // Clearing the flag makes UpdateUI start a new countdown; UpdateCoolDown stops the old
            // coroutine first.
            view.coolDownRunning = false;
            view.UpdateUI();
        }
    }

    private void UpdateViews()
    {
        foreach(SocialPrankView view in socialPrankViews)
        {
            view.UpdateUI();
        }
    }

    public override void onShow() 
    {
        UpdateList();
    }

    public override void onHide()
    {

    }
    public override void onRefresh()
    {
        
    }
}
