/*
 * View for a room: UpdateUI shows the room's visuals, name, sprite and info button, toggles
 * widgets by RoomType, and fills the output, XP and duration texts, each left empty when its
 * config value is absent or zero. The animation strip depends on the level's hundred band, and
 * WatchAd rooms use their own ad button instead of the play button.
 */
#define AUTO_START
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class RoomView : BaseWorkView
{
    [SerializeField] Image RoomImage;
    [SerializeField] Button InfoButton;
    public static RoomView Selected;
    int lastAnimIndex = -1;

    private void SetAnimationStrip()
    {
        // Level 150 gives band 1; the strip is rebuilt only when the band changes.
        int index = Data.Level / 100;
        if (index != lastAnimIndex)
        {
            Transform animationParent = transform.Find("RoomVisible/RoomImage");
            // Only the first child is destroyed before the new prefab is added.
            if (animationParent.childCount != 0)
            {
                Destroy(animationParent.GetChild(0).gameObject);
            }
            // A band with no prefab leaves the parent empty.
            if (Data.GetConfig<RoomConfig>().AnimationPrefabs.Length > index)
            {
                Instantiate(Data.GetConfig<RoomConfig>().AnimationPrefabs[index], animationParent);
            }

            lastAnimIndex = index;
        }
        
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        // IngameView.UpdateView is invoked even when Data is null.
        if (IngameView.UpdateView != null)
        {
            IngameView.UpdateView();
        }

        if (Data == null)
        {
            return;
        }

        transform.Find("RoomVisible").gameObject.SetActive(true);

        SetAnimationStrip();

        RoomConfig roomConfig = Data.GetConfig<RoomConfig>();

        if (roomConfig == null)
        {
            Debug.LogError("CONFIG IS NULL :(");
        }

        transform.Find("RoomVisible/LockedSlots").gameObject.SetActive(false);
        // Storage hides the helper and the progress bar, WatchAd hides only the helper, and every
        // other type resets and shows the fill bar.
        if (roomConfig.RoomType == RoomType.Storage)
        {
            HelperContainer.gameObject.SetActive(false);
            transform.Find("RoomVisible/ProgressBarContainer").gameObject.SetActive(false);
        }
        else if (roomConfig.RoomType == RoomType.WatchAd)
        {
            HelperContainer.gameObject.SetActive(false);
        }
        else
        {
            FillAmount.fillAmount = 0f;
            FillAmount.transform.parent.gameObject.SetActive(true);
        }

        // Cleared first so repeated UpdateUI calls leave one listener, which captures this call's
        // config.
        InfoButton.onClick.RemoveAllListeners();
        InfoButton.onClick.AddListener(() =>
        {
            ((RoomInfoView)LayerManager.Instance.GetLayerEntry(Layer.RoomInfo).View).ShowRoomInfo(roomConfig);
        });


        Name.text = roomConfig.Name;
        RoomImage.sprite = roomConfig.Sprite;

        SetCurrencyText(roomConfig);
        SetXPText(roomConfig);
        SetTimeText(roomConfig);
    }
    public override void SetPlayButton(bool state)
    {
        if (Data == null)
        {
            return;
        }

        // WatchAd keeps the base play button off and applies state to the ad button.
        if (Data.GetConfig<RoomConfig>().RoomType == RoomType.WatchAd)
        {
            base.SetPlayButton(false);
            transform.Find("RoomVisible/WhatchAdButton").gameObject.SetActive(state);
        }
        else
        {
            base.SetPlayButton(state);
        }
    }

    private void SetCurrencyText(RoomConfig roomConfig)
    {

        if (roomConfig.OutputCurrency != null)
        {
            OutcomeText.text = ConvertNumber.ToText(Data.GetOutput()) + roomConfig.OutputCurrency.GetTMPTag();
        }
        else
        {
            OutcomeText.text = string.Empty;
        }
    }

    private void SetXPText(RoomConfig roomConfig)
    {
        if (roomConfig.BaseValues.XP != 0)
        {
            XPText.text = ConvertNumber.ToText(Data.GetXP()) + "<sprite=\"Currencies\" name=\"xp\">";
        }
        else
        {
            XPText.text = string.Empty;
        }
    }

    private void SetTimeText(RoomConfig roomConfig)
    {
        if (roomConfig.BaseValues.BaseDuration != 0)
        {
            double time = Controller.GetDuration();
            // Filled gadget slots replace the controller's duration with Data's gadget duration.
            if (Data.GadgetSlot.Count > 0)
            {
                time = Data.GetDurationWithGadget();
            }

            // Scaled by 0.001 and shown with two decimals, so 2500 shows as 2.50.
            TimeText.text = ((time * 0.001).ToString("0.00")) + "<sprite=\"Currencies\" name=\"time\">";
        }
        else
        {
            TimeText.text = string.Empty;
        }
    }

}
