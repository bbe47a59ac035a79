/*
 * A popup that shows a room's name, description and image, either for viewing only or with a build
 * button. Both entry points store the config and fill the texts first, then show the popup's own
 * layer through UIManager.
 */
using TMPro;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class RoomInfoView : PopUpView
{
    private LayerConfig layerConfig;
    private RoomConfig roomConfig;

    [SerializeField] private Button BuildButton;
    [SerializeField] private Button BackButton;
    [SerializeField] private TextMeshProUGUI RoomName;
    [SerializeField] private TextMeshProUGUI RoomDescription;
    [SerializeField] private Image RoomImage;
    private void Awake()
    {
        // The layer config on this object is the handle used to show and hide the popup.
        layerConfig = GetComponent<LayerConfig>();
    }

    public void ShowRoomInfo(RoomConfig config)
    {
        SetConfig(config);
        UpdateUI();
        // In view mode the build button is hidden, but its old listener is kept.
        BuildButton.gameObject.SetActive(false);

        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Show);
    }

    public void ShowRoomBuy(RoomConfig config)
    {
        SetConfig(config);
        UpdateUI();
        BuildButton.gameObject.SetActive(true);
        // Clearing first leaves only the handler for the room shown now.
        BuildButton.onClick.RemoveAllListeners();
        BuildButton.onClick.AddListener(()=>
        {
            // The unlock reads TimedWork.Selected before the selection is cleared two steps later.
            // The upgrade button is refreshed after that.
            MonoSingleton<GameManager>.Instance.TryToUnlockWork(config, TimedWork.Selected);
            MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Hide);
            TimedWork.Selected = null;
            UpgradeButton.UpdateButtonAction();
        });
        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Show);
    }

    public void SetBackButton(bool state)
    {
        BackButton.gameObject.SetActive(state);
    }

    private void UpdateUI()
    {
        RoomName.text = roomConfig.Name;
        RoomDescription.text = roomConfig.GetDescription();
        RoomImage.sprite = roomConfig.Sprite;
    }

    private void SetConfig(RoomConfig config)
    {
        roomConfig = config;
    }
}
