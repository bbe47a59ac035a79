/*
 * Estimates what the player earned over an elapsed duration from per-work CalcData entries.
 * DoCalculation turns each entry into per-second currency and XP rates. Pranks add to one shared
 * "clicks" rate, and rooms add to rates keyed by their output currency ID. GetValueWithCap then
 * multiplies each rate by the duration and clips it to the room left under PlayerManager's
 * currency max. XP is scaled by the fraction of time that the capped currency stands for. The
 * rates live in fields, so a second DoCalculation on the same instance adds onto the first call's
 * rates.
 */
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;

public class BackgroundCalculation
{
    double outcomePerSecondPrank;
    double xpPerSecondPrank;
    Dictionary<string, double> xpPerSecondRoom;
    Dictionary<string, double> currencyPerSecondRoom;

    public BackgroundCalculation ()
    {
        currencyPerSecondRoom = new Dictionary<string, double>();
        xpPerSecondRoom = new Dictionary<string, double>();
    }

    public Dictionary<string, double> DoCalculation(double duration, List<CalcData> calcDataList, double clickStartAmount)
    {
        var rewards = new Dictionary<string, double>();
        //Sammeln der ganzen Daten

        foreach (var item in calcDataList)
        {
            // A gadget value replaces the base one only when it is non-zero, so zero means no
            // gadget applies.
            double calcDuration = item.Duration; 

            if (item.DurationWithGadget != 0)
            {
                calcDuration = item.DurationWithGadget;
            }

            // An entry with no troll slots runs one cycle at a time. It counts only if the elapsed
            // time covers a full cycle, and then its payout is spread over the whole elapsed time.
            // For example, a 60 s cycle after 300 s away gives outcome/300 per second, so exactly
            // one outcome over the 300 s. Shorter absences skip the entry, and WatchAd rooms are
            // skipped without being stopped.
            if (item.WorkData.TrollSlots.Count == 0)
            {
                if (duration >= calcDuration)
                {
                    calcDuration = duration;
                    if (item.WorkData.GetConfig<RoomConfig>() != null)
                    {
                        if (item.WorkData.GetConfig<RoomConfig>().RoomType == RoomType.WatchAd)
                        {
                            continue;
                        }
                        
                    }
                    // Marks that single cycle as finished. Entries with troll slots are left
                    // untouched and are counted at their own cycle rate.
                    item.WorkData.IsRunning = false;
                }
                else
                {
                    continue;
                }
            }

            double outcome = item.Outcome;
            double xp = item.XP;

            if (item.OutcomeWithGadget != 0)
            {
                outcome = item.OutcomeWithGadget;
            }

            if (item.XPWithGadget != 0)
            {
                xp = item.XPWithGadget;
            }

            if (item.WorkData is RoomData)
            {
                // The room currency rate comes from WorkData.GetOutput, not from outcome. XP is
                // added only when the room has an output currency.
                if (AddOutcomePerSecondRoom(item, calcDuration))
                {
                    // Room XP is kept per output currency, so each part follows its own cap.
                    var id = item.WorkData.GetConfig<RoomConfig>().OutputCurrency.ID;
                    xpPerSecondRoom[id] = (xpPerSecondRoom.ContainsKey(id) ? xpPerSecondRoom[id] : 0) + (xp / calcDuration);
                }
            }
            else if (item.WorkData is PrankData)
            {
                outcomePerSecondPrank += (outcome / calcDuration);
                xpPerSecondPrank += (xp / calcDuration);
            }
        }

        double xpEarned = 0;
        //Rechnen anhand der Daten
        double currencyEarned= GetValueWithCap(duration, outcomePerSecondPrank, "clicks");
        rewards.Add("clicks", currencyEarned);

        // Skipped when no prank yields XP. currencyEarned / outcomePerSecondPrank is the number of
        // seconds the capped clicks stand for. For example, 2/s over 100 s capped to 50 gives XP
        // for 25 s.
        if (xpPerSecondPrank != 0)
        {
            xpEarned += xpPerSecondPrank * (currencyEarned/ outcomePerSecondPrank);
        }

        foreach (var item in currencyPerSecondRoom)
        {
            // Each room currency is capped against its own max.
            currencyEarned = GetValueWithCap(duration, item.Value, item.Key);
            rewards.Add(item.Key, currencyEarned);
            // This currency's room XP rate times the seconds its capped amount stands for.
            xpEarned += xpPerSecondRoom[item.Key] * (currencyEarned / item.Value);
        }
        // XP is returned under the key "XP", next to "clicks" and the room currency IDs.
        rewards.Add("XP", xpEarned);

        return rewards;
    }

    /// <summary>
    /// Returns rate × duration, or only the room left up to max when that gain would pass it. A
    /// player already above max gets 0, never a negative value. For example, amount 90, max 100 and
    /// gain 30 return 10.
    /// </summary>
    double GetValueWithCap(double duration, double changePerSecond, string currencyID)
    {
        double currency = PlayerManager.Instance.GetCurrencyAmount(currencyID);



        double gain = changePerSecond * duration;
        double max = PlayerManager.Instance.GetCurrencyMax(currencyID);

        double cappedGain = 0;
        if (max < currency + gain)
        {
            if ((max - currency) >= 0)
            {
                cappedGain += (max - currency);
            }

        }
        else
        {
            cappedGain += gain;
        }

        return cappedGain;
    }


    /// <summary>
    /// Adds the room's output per second to its currency's running rate. Returns false and adds
    /// nothing when the room has no output currency.
    /// </summary>
    bool AddOutcomePerSecondRoom(CalcData item, double duration)
    {
        var currencyConfig = item.WorkData.GetConfig<RoomConfig>().OutputCurrency;
        if (currencyConfig == null)
        {
            return false;
        }

        var id = currencyConfig.ID;

        var outcome = item.WorkData.GetOutput() / duration;

        if (currencyPerSecondRoom.ContainsKey(id))
        {
            currencyPerSecondRoom[id] = currencyPerSecondRoom[id] + outcome;
        }
        else
        {
            currencyPerSecondRoom.Add(id, outcome);
        }

        return true;
    }
}
