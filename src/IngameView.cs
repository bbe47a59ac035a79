/*
 * Builds the main room list and keeps its unlock badge current. Init lays out one room per
 * RoomConfig from a prefab, attaches the controller that matches the room type, and links it to
 * the saved room data. It also subscribes the badge refresh to the static UpdateView action, so
 * any caller can trigger it. The badge shows how many rooms can currently be unlocked and hides
 * when that count is zero.
 */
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

    public void Init()
    {
        InitUI();
        UpdateView += UpdateUI;
    }

    private void InitUI()
    {
        roomViews = new List<RoomView>();
        int childCount = Container.childCount;
        for (int i = 0; i < childCount; i++)
        {
            // The first child is kept and the others are removed. Destroy takes effect at the end
            // of the frame, so childCount and the indices stay stable during the loop.
            if (i != 0)
            {
                UnityEngine.Object.Destroy(Container.GetChild(i).gameObject);
            }
        }
        RoomConfig[] roomConfigs = MonoSingleton<Config>.Instance.RoomConfigs;
        for (int j = 0; j < roomConfigs.Length; j++)
        {
            RoomConfig roomConfig = roomConfigs[j];
            GameObject newRoom = UnityEngine.Object.Instantiate(RoomPrefab, Container);
            RoomData roomData = MonoSingleton<PlayerManager>.Instance.Data.Rooms.Find((RoomData find) => find.ConfigID == roomConfig.ID);
            RoomView roomView = newRoom.GetComponent<RoomView>();
            roomViews.Add(roomView);
            // Default, Storage and Upgrading rooms share DefaultRoomController; Production uses
            // ConvertRoomController and WatchAd uses WatchAdRoomController.
            switch (roomConfig.RoomType)
            {
                case RoomType.Default:
                    newRoom.AddComponent<DefaultRoomController>();
                    break;
                case RoomType.Production:
                    newRoom.AddComponent<ConvertRoomController>();
                    break;
                case RoomType.Storage:
                    newRoom.AddComponent<DefaultRoomController>();
                    break;
                case RoomType.Upgrading:
                    newRoom.AddComponent<DefaultRoomController>();
                    break;
                case RoomType.WatchAd:
                    newRoom.AddComponent<WatchAdRoomController>();
                    break;
            }
            // A controller is initialised when the room has saved data, or with null data when the
            // save holds no rooms at all.
            if (roomData != null || MonoSingleton<PlayerManager>.Instance.Data.Rooms.Count == 0)
            {
                newRoom.GetComponent<BaseRoomController>().Init(roomData);
            }
            roomView.SetUnlockLevel(roomConfig.PlayerLevelNeeded);
            roomView.UpgradeButton.Config = roomConfig;
            newRoom.transform.localScale = Vector3.one;
            roomView.Init();
        }
        UpdateUI();
    }

    private void UpdateUI()
    {
        int possibleUnlocks = 0;
        foreach (RoomView roomView in roomViews)
        {
            if (roomView.CanUnlock())
            {
                possibleUnlocks++;
            }
        }
        // With zero unlockable rooms the badge is hidden, though its counter text is still
        // written.
        Notification.gameObject.SetActive(possibleUnlocks > 0);
        NotificationCounter.text = possibleUnlocks.ToString();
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
