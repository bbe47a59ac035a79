/*
 * Shows one quest row: its name, progress bar and ratio, icon and reward, behind a player-level
 * lock. The owning panel sets Level once when it spawns the row and assigns QuestData later. On
 * each refresh the panel calls UpdateLockState and then UpdateUI; UpdateUI writes the texts and
 * then rebinds the collect button. Collecting pays out, advances the quest and raises
 * View.UpdateView so the panel refills its slots.
 */
using TMPro;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;

public class QuestView : MonoBehaviour
{
	private QuestData questData;

	[SerializeField] private TextMeshProUGUI NameText;
	[SerializeField] private TextMeshProUGUI ProgressText;
    [SerializeField] private TextMeshProUGUI LevelNeededText;
    [SerializeField] private GameObject Locked;
    [SerializeField] private Image FillAmount;
    [SerializeField] private Image Icon;

    [SerializeField] private Button CollectButton;
    [SerializeField] private TextMeshProUGUI CollectText;

    /// <summary>
    /// Player level needed to unlock this row. It stays 0, and the row counts as unlocked, until
    /// the Level setter runs.
    /// </summary>
    private ulong level;

    public QuestData QuestData
    {
        get {return questData;}
        set {questData = value;}
    }

    public ulong Level
    {
        set
        {
            level = value;
            LevelNeededText.text = ScriptLocalization.Get("LEVELNEEDED").Replace("[N]", level.ToString());

            // A handler is added each time Level is set. It reads the field when it runs, so after
            // a language change the text shows the current level.
            LocalizationManager.OnLocalizeEvent += ()=>
            {
                LevelNeededText.text = ScriptLocalization.Get("LEVELNEEDED").Replace("[N]", level.ToString());
            };
        }
    }

    public void UpdateLockState()
    {
        // Example: current level 5 against a slot needing 5 hides the overlay; level 4 shows it.
        if (MonoSingleton<PlayerManager>.Instance.GetCurrentLevelInfo().CurrentLevel >= level)
        {
            Locked.SetActive(false);
        }
        else
        {
            Locked.SetActive(true);
            return;
        }
    }

    /// <summary>
    /// questData must be assigned before this runs, since both steps read it without a null check.
    /// </summary>
    public void UpdateUI()
    {
        SetInfos();
        CheckState();
    }

    private void SetInfos()
    {
        NameText.text = GetDisplayText();

        FillAmount.fillAmount = GetProgress();

        if (questData.Cfg.QuestType == QuestType.Currency)
        {
            ProgressText.text = ConvertNumber.ToText(questData.GetCount()) + "/" + ConvertNumber.ToText(questData.GetTarget());
        }
        else if (questData.Cfg.QuestType == QuestType.PrankRoomUpgrades)
        {
            // Room-upgrade targets are shown relative to their band of 100. Target 250 with count
            // 230 shows "30/50"; targets from 101 to 200 subtract 100. GetProgress and
            // GetDisplayText use the same bands, so the bar, the ratio and the name agree.
            if (questData.GetTarget() >= 201f)
            {
                ProgressText.text = (questData.GetCount()-200) + "/" + (questData.GetTarget()-200);
            }
            else if (questData.GetTarget() >= 101f)
            {
                ProgressText.text = (questData.GetCount()-100) + "/" + (questData.GetTarget()-100);
            }
            else
            {
                ProgressText.text = questData.GetCount() + "/" + questData.GetTarget();
            }
        }
        else
        {
            ProgressText.text = questData.GetCount() + "/" + questData.GetTarget();
        }

        Icon.sprite = questData.Cfg.Sprite;
        Icon.color = Color.white;
        // The first line switches between the Collect and Reward labels; the amount and currency
        // tag follow on the next line.
        if (IsDone())
        {
            CollectText.text = ScriptLocalization.Get("Collect") + "\n";
        }
        else
        {
            CollectText.text = ScriptLocalization.Get("Reward") + "\n";
        }
        CollectText.text += ConvertNumber.ToText(questData.GetReward()) + questData.Cfg.RewardCurrency.GetTMPTag();
    }

    /// <summary>
    /// Gives the bar's fill fraction, banded like the ratio text. Example: target 150, count 120
    /// gives 20/50 = 0.4. A count past the target gives a value above 1, which Image.fillAmount
    /// clamps to 1.
    /// </summary>
    public float GetProgress()
    {
        float count = (float)questData.GetCount();
        float target = (float)questData.GetTarget();
        if (questData.Cfg.QuestType == QuestType.PrankRoomUpgrades)
        {
            if (questData.GetTarget() >= 201f)
            {
                count -= 200f;
                target -= 200f;
            }
            else if (questData.GetTarget() >= 101f)
            {
                count -= 100f;
                target -= 100f;
            }
        }

        return count/target;
    }

    private string GetDisplayText()
    {
        // The configured name is a template: [N] becomes the (banded) target and [X] becomes the
        // affected prank's name or the currency tag.
        string nameText = questData.Cfg.Name;

        switch (questData.Cfg.QuestType)
        {
            case QuestType.PrankRoomUpgrades:

            // Without an affected prank set, the placeholders stay in the text unreplaced.
            if (questData.Cfg.affectedRoomPrank != null)
            {
                if (questData.GetTarget() >= 201f)
                {
                    nameText = nameText.Replace("[N]", (questData.GetTarget()-200f).ToString());
                }
                else if (questData.GetTarget() >= 101f)
                {
                    nameText = nameText.Replace("[N]", (questData.GetTarget()-100f).ToString());
                }
                else
                {
                    nameText = nameText.Replace("[N]", questData.GetTarget().ToString());
                }

                nameText = nameText.Replace("[X]", questData.Cfg.affectedRoomPrank.Name);
            }

            break;

            case QuestType.Currency:

            if (questData.Cfg.affectedCurrency != null)
            {
                // The target uses the same number formatting as the currency progress text.
                nameText = nameText.Replace("[N]", ConvertNumber.ToText(questData.GetTarget()));
                nameText = nameText.Replace("[X]", questData.Cfg.affectedCurrency.GetTMPTag());
            }

            break;

            default:
            nameText = nameText.Replace("[N]", questData.GetTarget().ToString());
            break;
        }

        

        return nameText;
    }

    private void CheckState()
    {
        // UpdateUI runs on every refresh. Without clearing first, each refresh would add another
        // payout handler to the button.
        CollectButton.onClick.RemoveAllListeners();

        if (IsDone())
        {
            CollectButton.interactable = true;
            CollectButton.onClick.AddListener(()=>
            {
                // The button goes dead at once, so the quest is collected only once. The quest pays
                // out, then advances, only after the 0.4 s shrink finishes. The stats count and the
                // done event fire at once on click.
                CollectButton.interactable = false;
                transform.DOScale(0, 0.4f).OnComplete(()=>
                {
                    // The reward is cast to ulong before it is credited, in the quest's configured
                    // reward currency.
                    MonoSingleton<PlayerManager>.Instance.AddCurrencyAmount(questData.Cfg.RewardCurrency.ID, (ulong)questData.GetReward(), true);

                    questData.NextQuest();

                    // QuestsView subscribes its list refresh to this event, so the freed or
                    // advanced slot is filled again while the row is shrunk.
                    View.UpdateView();

                    // The row grows back to full size only after the refresh, so it reappears
                    // showing its new state.
                    transform.DOScale(1, 0.4f);
                });
                MonoSingleton<PlayerManager>.Instance.Data.PlayerStats.QuestsCollected++;

                MonoSingleton<EventManager>.Instance.FireQuestDone(questData.Cfg.ID);
            });
        }
        else
        {
            CollectButton.interactable = false; return;
        }
    }

    /// <summary>
    /// The panel also calls this to count finished quests for its badge, so a row without data or
    /// with an inactive quest counts as not done.
    /// </summary>
    public bool IsDone()
    {
        if (questData == null) return false;

        if (!questData.IsActive) return false;

        return questData.GetCount() >= questData.GetTarget();
    }
}
