/*
 * Prank card that extends the base refresh. On each UpdateUI it runs the prank list's static
 * refresh, reveals the comic and info panels, and swaps the comic strip prefab when the level
 * enters a new band of 100. It then fills the name, duration, output and XP texts.
 */
using UnityEngine;
using QuadaTix.Framework;

public class PrankView : BaseWorkView
{

    public static PrankView Selected;
    private int lastAnimIndex = -1;

    void SetAnimationStrip()
    {
        // Uses the same band as the stars: Level 250 picks prefab index 2, and nothing is created
        // when the config has fewer prefabs.
        int index = Data.Level / 100;
        if (index != lastAnimIndex)
        {
            Transform panel = transform.Find("Comic/ComicVisible/Panel");
            if (panel.childCount != 0)
            {
                // Only the first child is removed, so the panel is expected to hold a single
                // strip.
                Destroy(panel.GetChild(0).gameObject);
            }

            
            if (Data.GetConfig<PrankConfig>().AnimationPrefabs.Length > index)
            {
                Instantiate(Data.GetConfig<PrankConfig>().AnimationPrefabs[index], panel);
            }
            // The index is recorded even when no prefab exists, so the panel stays empty until the
            // band changes.
            lastAnimIndex = index;
        }
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        // Info is hidden before the null check, so a card without data keeps it hidden.
        transform.Find("InfoVisible").gameObject.SetActive(false);
        if (PranksView.UpdateView != null)
            PranksView.UpdateView();


        if (Data == null)
            return;

        transform.Find("LockedSlots").gameObject.SetActive(false);
        transform.Find("Locked").gameObject.SetActive(false);
        transform.Find("Comic/ComicVisible").gameObject.SetActive(true);
        transform.Find("InfoVisible").gameObject.SetActive(true);
        SetAnimationStrip();
        Name.text = Data.GetConfig<PrankConfig>().Name;
        double dur = Data.GetDuration();
        if (Data.GadgetSlot.Count > 0)
        {
            dur = Data.GetDurationWithGadget();
        }



        // Durations are in milliseconds; 2500 displays as 2.50 followed by the time sprite tag.
        TimeText.text = (dur * 0.001).ToString("0.00") + "<sprite=\"Currencies\" name=\"time\">";
        OutcomeText.text = ConvertNumber.ToText(Data.GetOutput()) + Data.GetConfig<PrankConfig>().GeneratedCurrency.GetTMPTag();
        XPText.text = ConvertNumber.ToText(Data.GetXP()) + "<sprite=\"Currencies\" name=\"xp\">";
    }
}
