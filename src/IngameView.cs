using System;
using System.Collections.Generic;
using QuadaTix.Framework;
using TMPro;
using UnityEngine;

public class IngameView : View
{
    [SerializeField]
    private Transform Container;
    [SerializeField]
    private GameObject RoomPrefab;
    [SerializeField]
    private Transform Notification;
    [SerializeField]
    private TextMeshProUGUI NotificationCounter;
    private List<RoomView> roomViews;
    public static Action UpdateView;

    /// <summary>
    /// Subscribes with +=, so each extra Init call adds another UpdateUI handler to the static
    /// UpdateView.
    /// </summary>
    public void Init()
    {
        InitUI();
        UpdateView += UpdateUI;
    }

    private void InitUI()
    {
        roomViews = new List<RoomView>();
        // Child 0 is kept and every other existing child is destroyed before rooms are rebuilt
        // from config.
        int childCount = Container.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (i != 0)
            {
                UnityEngine.Object.Destroy(Container.GetChild(i).gameObject);
            }
        }
        RoomConfig[] roomConfigs = MonoSingleton<Config>.Instance.RoomConfigs;
        for (int j = 0; j < roomConfigs.Length; j++)
        {
            RoomConfig roomType = roomConfigs[j];
            GameObject gameObject = UnityEngine.Object.Instantiate(RoomPrefab, Container);
            // Null when the player has not yet got a room with this config ID.
            RoomData roomData = MonoSingleton<PlayerManager>.Instance.Data.Rooms.Find((RoomData find) => find.ConfigID == roomType.ID);
            RoomView component = gameObject.GetComponent<RoomView>();
            roomViews.Add(component);
            // Storage and Upgrading rooms reuse DefaultRoomController; a room type not listed gets
            // no controller and would fail at the GetComponent call below.
            switch (roomType.RoomType)
            {
                case RoomType.Default:
                    gameObject.AddComponent<DefaultRoomController>();
                    break;
                case RoomType.Production:
                    gameObject.AddComponent<ConvertRoomController>();
                    break;
                case RoomType.Storage:
                    gameObject.AddComponent<DefaultRoomController>();
                    break;
                case RoomType.Upgrading:
                    gameObject.AddComponent<DefaultRoomController>();
                    break;
                case RoomType.WatchAd:
                    gameObject.AddComponent<WatchAdRoomController>();
                    break;
            }
            // Controllers start only for owned rooms, or for every room when the player owns none
            // yet, in which case Init receives null.
            if (roomData != null || MonoSingleton<PlayerManager>.Instance.Data.Rooms.Count == 0)
            {
                gameObject.GetComponent<BaseRoomController>().Init(roomData);
            }
            component.SetUnlockLevel(roomType.PlayerLevelNeeded);
            component.UpgradeButton.Config = roomType;
            gameObject.transform.localScale = Vector3.one;
            component.Init();
        }
        UpdateUI();
    }

    /// <summary>
    /// The badge counts rooms that can be unlocked now and is hidden when that count is zero.
    /// </summary>
    private void UpdateUI()
    {
        int num = 0;
        foreach (RoomView roomView in roomViews)
        {
            if (roomView.CanUnlock())
            {
                num++;
            }
        }
        Notification.gameObject.SetActive(num > 0);
        NotificationCounter.text = num.ToString();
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
