/*
 * Runs the quest panel: one QuestView per configured slot level, a list of active quests that
 * fills the unlocked slots, and a badge. Init clears placeholder rows, spawns the rows and
 * subscribes UpdateQuestList to the shared View.UpdateView event and to upgrade events. Each
 * refresh runs its steps in order: reassign active quests, count notifications, then redraw the
 * rows. The badge reads IsDone from rows whose data the first step has just set.
 */
using System.Collections.Generic;
using TMPro;
using QuadaTix.Framework;
using UnityEngine;

public class QuestsView : View
{
    [SerializeField] private GameObject QuestPrefab;
    [SerializeField] private Transform Container;
    [SerializeField] private Transform Notification;
    [SerializeField] private TextMeshProUGUI NotificationCounter;

    [SerializeField] private List<QuestData> nextList;
    [SerializeField] private List<QuestData> activeList;
    [SerializeField] private List<QuestView> questViews;

    private int questSlots;
    /// <summary>
    /// Slot count seen on the previous refresh; a rise over it becomes the new-slot notification.
    /// </summary>
    private int lastSlots;
    /// <summary>
    /// Number of slots opened since the panel was last shown. It is cleared in onShow.
    /// </summary>
    private int newNotifications;

    public void Init()
    {
        questViews = new List<QuestView>();

        // Child 0 is kept and every later child is destroyed. Destroy takes effect at frame end,
        // so the childCount read at the start stays valid during the loop.
        for(int i = Container.childCount, j = 0; j<i; j++)
        {
            if (j == 0) continue;

            Destroy(Container.GetChild(j).gameObject);
        }

        SpawnQuestViews();

        // Seeded before the first refresh, so slots already open at start do not count as new.
        lastSlots = GetQuestSlotCount();

        UpdateQuestList();
        UpdateView += UpdateQuestList;

        MonoSingleton<EventManager>.Instance.OnUpgrade += (configID, amount) =>
        {
            UpdateQuestList();
        };
    }

    private void UpdateQuestList()
    {
        UpdateActiveQuests();
        UpdateNotifications();
        UpdateQuestViews();
    }

    private void SpawnQuestViews()
    {
        GameObject obj;
        // Row i belongs to the i-th configured level, so row order follows the config list.
        foreach(ulong level in MonoSingleton<Config>.Instance.QuestSlotsNeededLevel)
        {
            obj = Instantiate(QuestPrefab, Container);
            obj.transform.localScale = Vector3.one;
            QuestView view = obj.GetComponent<QuestView>();
            view.Level = level;
            questViews.Add(view);
        }
    }

    private void UpdateActiveQuests()
    {
        questSlots = GetQuestSlotCount();

        nextList = new List<QuestData>();
        foreach(var data in MonoSingleton<PlayerManager>.Instance.Data.Quests)
        {
            if (data.CanDisplay() && !data.IsActive)
            {
                nextList.Add(data);
            }
        }

        // The list is sorted by Priority, and equal priorities by uniqueId. nextList[0] is the first
        // candidate used to refill a freed slot.
        nextList.Sort((a, b)=>{
            return a.Priority != b.Priority ? a.Priority.CompareTo(b.Priority) : a.uniqueId.CompareTo(b.uniqueId);
        });

        // Entries whose quest is no longer active are replaced in place by the best candidate, so
        // the slot keeps its position. With no candidates left, the stale entry stays.
        for (int i = activeList.Count-1; i>=0; i--)
        {
            if (!activeList[i].IsActive)
            {
                if (nextList.Count == 0) continue;

                activeList[i] = nextList[0];
                activeList[i].IsActive = true;
                // Taken, so the next freed slot gets the next candidate.
                nextList.RemoveAt(0);
            }
        }

        // An empty list is rebuilt from quests already marked active, in stored order and capped
        // at the slot count. For example, 3 slots and 5 active quests take the first 3.
        if (activeList.Count == 0)
        {
            foreach(var data in MonoSingleton<PlayerManager>.Instance.Data.Quests)
            {
                if (data.IsActive)
                {
                    activeList.Add(data);
                    if (activeList.Count == questSlots) break;
                }
            }
        }

        // Open slots are filled from the sorted candidates. Each one added is marked active, so
        // Find returns the next in priority order. With 4 slots and 2 entries, dif is 2; when
        // candidates run out, the slots stay empty.
        if (activeList.Count < questSlots)
        {
            int dif = questSlots-activeList.Count;
            for (int i = 0; i < dif; i++)
            {
                var add = nextList.Find(q=>!q.IsActive);
                if (add == null) continue;

                activeList.Add(add);
                add.IsActive = true;
            }
        }

        // Views within unlocked slots show their children while they hold a quest and hide them
        // otherwise. Views past the slot count are left to their lock overlay.
        for(int i=0; i<questViews.Count; i++)
        {
            var view = questViews[i];

            if (i < activeList.Count)
            {
                view.QuestData = activeList[i];
            }
            if (i < questSlots)
            {
                for(int j = view.transform.childCount, k=0;k<j;k++)
                {
                    view.transform.GetChild(k).gameObject.SetActive(i < activeList.Count);
                }
            }
        }

        // Going from 2 to 3 slots sets 1. The value is replaced, not added to the earlier count.
        if (questSlots > lastSlots)
        {
            newNotifications = questSlots - lastSlots;
        }

        lastSlots = questSlots;
    }

    /// <summary>
    /// Counts configured levels at or below the current level, in any order. Levels {1, 5, 10} at
    /// level 7 give 2.
    /// </summary>
    private int GetQuestSlotCount()
    {
        int slots = 0;
        ulong currentLevel = MonoSingleton<PlayerManager>.Instance.GetCurrentLevelInfo().CurrentLevel;

        foreach(ulong levelNeeded in MonoSingleton<Config>.Instance.QuestSlotsNeededLevel)
        {
            if(currentLevel >= levelNeeded) slots++;
        }

        return slots;
    }

    private void UpdateNotifications()
    {
        int count = 0;
        foreach(var view in questViews)
        {
            if(view.IsDone()) count++;
        }
        // Badge = rows with a collectable quest + newly opened slots; the badge hides at 0.
        count += newNotifications;

        Notification.gameObject.SetActive(count != 0);
        NotificationCounter.text = count.ToString();

    }

    private void UpdateQuestViews()
    {
        foreach(var view in questViews)
        {
            // The lock is refreshed on every row, but only rows holding an active quest redraw
            // their content.
            view.UpdateLockState();

            if (view.QuestData == null) continue;
            if (view.QuestData.IsActive) view.UpdateUI();
        }

    }

    public override void onShow() 
    {
        // Opening the panel clears the new-slot count before refreshing, so the badge then counts
        // only finished quests.
        newNotifications = 0;
        UpdateQuestList();
    }

    public override void onHide()
    {

    }
    public override void onRefresh()
    {
        
    }
}
