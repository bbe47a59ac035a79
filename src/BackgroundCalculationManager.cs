/*
 * Works out what the running rooms and pranks produced while the app was away, then restarts them.
 * Init turns each running WorkData into a CalcData and groups copies of them by duration. It sorts
 * the groups shortest first and copies every item into every other group. Each group then becomes
 * one time segment, run by BackgroundCalculation over the gap since the previous group, with the
 * clicks total carried from one segment to the next. Summed rewards go to a popup, and
 * OnApplicationPause runs Init on each resume unless the static flag skips it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using QuadaTix.Framework;
using UnityEngine;

public class BackgroundCalculationManager : MonoSingleton<BackgroundCalculationManager>
{
    /// <summary>
    /// One-shot switch: when set, the next resume clears it instead of running Init, and pausing
    /// leaves coroutines running.
    /// </summary>
    public static bool DontStartBackgroundCalc;

    public void Init()
    {
        var rooms = MonoSingleton<PlayerManager>.Instance.Data.Rooms.ToArray();
        var pranks = MonoSingleton<PlayerManager>.Instance.Data.Pranks.ToArray();
        var calcDatas = new List<CalcData>();
        FillList<RoomCalcData>(rooms, ref calcDatas);
        FillList<PrankCalcData>(pranks, ref calcDatas);
        // Elapsed seconds of the most recently started job; groups for items without a gadget are
        // keyed by this value.
        var latestTime = GetLatestStartTime(calcDatas);

        var sortingList = new SortingList();
        CreateList(calcDatas, latestTime, ref sortingList);

        // Ascending order makes each group's Duration a later end point than the one before, which
        // the segment loop below relies on.
        sortingList.List.Sort((a, b) => a.Duration.CompareTo(b.Duration));

        FillAllListsWithAllItems(ref sortingList);

        var finalRewards = new Dictionary<string, double>();
        // Each pass covers only the time after the previous group. Example: group durations 30, 90
        // and 200 give segments of 30, 60 and 110, with lastTime ending at 200.
        var lastTime = 0;
        // Current clicks are passed to each segment, so later segments see what earlier ones
        // produced or used.
        var outputCache = MonoSingleton<PlayerManager>.Instance.GetCurrencyAmount("clicks");
        foreach (var sorted in sortingList.List)
        {
            var bg = new BackgroundCalculation();
            var duration = sorted.Duration - lastTime;
            lastTime += duration;
            var rewards = bg.DoCalculation(duration, sorted.CalcDatas, outputCache);

            foreach (var rewardPair in rewards)
            {
                if (finalRewards.ContainsKey(rewardPair.Key))
                    finalRewards[rewardPair.Key] = finalRewards[rewardPair.Key] + rewardPair.Value;
                else
                    finalRewards.Add(rewardPair.Key, rewardPair.Value);
            }

            if (rewards.ContainsKey("clicks"))
            {
                // Clicks from this segment carry into the next one, floored at zero.
                outputCache += rewards["clicks"];
                if (outputCache < 0)
                    outputCache = 0;
            }
        }

        if (finalRewards.Count > 0)
        {
            // The popup appears only when at least one currency changed by a nonzero amount.
            var hasRewards = false;
            foreach (var item in finalRewards)
            {
                if (item.Value != 0)
                    hasRewards = true;
            }

            if (hasRewards)
                ShowRewardsInfoPopup(finalRewards);
        }

        // Restarts the live controllers through the original WorkData, not through the clones used
        // for the calculation.
        ContinueWork(calcDatas);
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            print("GAME not paused");

            ((SocialPranksView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.SocialPranks).View).RefreshCoolDowns();
            if (DontStartBackgroundCalc)
            {
                DontStartBackgroundCalc = false;
                return;
            }

            Init();
        }
        else
        {
            print("GAME is paused");
            // Coroutines on the shared CoroutineManager are stopped on pause unless the skip flag
            // is set.
            if (!DontStartBackgroundCalc)
                MonoSingleton<CoroutineManager>.Instance.StopAllCoroutines();
        }
    }

    private void ShowRewardsInfoPopup(Dictionary<string, double> rewards)
    {
        ((InfoPopupView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.InfoPopup).View).ShowInfoPopUp(rewards);
    }

    private void ContinueWork(List<CalcData> calcDataList)
    {
        foreach (var calcData in calcDataList)
        {
            if (calcData.WorkData.IsRunning)
                calcData.WorkData.Controller.StartContinue();
        }
    }

    /// <summary>
    /// Groups clones of each CalcData by duration. Items with a gadget go under their own Duration,
    /// items without one under lastTimestamp. A group with that key is reused when
    /// CheckListHasDuration finds one and does not return -1.
    /// </summary>
    private void CreateList(List<CalcData> calcDataList, int lastTimestamp, ref SortingList list)
    {
        foreach (var calcData in calcDataList)
        {
            if (calcData.WorkData.GadgetSlot.Count != 0)
            {
                var duration = calcData.Duration;
                int index = list.CheckListHasDuration((int)duration);
                if (index != -1)
                {
                    CalcData cloneCalcData = (CalcData)calcData.Clone();
                    list[index].CalcDatas.Add(cloneCalcData);
                }
                else
                {
                    var cloneCalcData = (CalcData)calcData.Clone();
                    // A new gadget group is keyed by the clone's longest duration, while the clone
                    // keeps its own Duration.
                    var sortObj = new SortingObj { Duration = (int)cloneCalcData.GetLongestDuration() };
                    cloneCalcData.Duration = duration;
                    sortObj.CalcDatas.Add(cloneCalcData);
                    list.Add(sortObj);
                }
            }
            else
            {
                var index = list.CheckListHasDuration(lastTimestamp);
                if (index != -1)
                {
                    CalcData cloneCalcData = (CalcData)calcData.Clone();
                    list[index].CalcDatas.Add(cloneCalcData);
                }
                else
                {
                    CalcData cloneCalcData = (CalcData)calcData.Clone();
                    list.Add(lastTimestamp, cloneCalcData);
                }
            }
        }
    }

    /// <summary>
    /// Copies each group's items into every other group, so every segment computes over all jobs.
    /// Copies placed into a later, longer group get zero gadget duration and outcome, so the boost
    /// counts only in its own group and in earlier ones. The outer loops read from a cloned list
    /// while items are added to the real one.
    /// </summary>
    private void FillAllListsWithAllItems(ref SortingList list)
    {
        var sortingListCopy = list.Clone();

        for (int i = 0; i < sortingListCopy.Count; i++)
        {
            var sortingObjChange = sortingListCopy[i];
            for (int j = 0; j < sortingListCopy.Count; j++)
            {
                if (i == j)
                    continue;
                var sortingObjFiller = list.List[j];

                foreach (var calcData in sortingObjChange.CalcDatas)
                {
                    CalcData cloneCalcData = (CalcData)calcData.Clone();
                    if (j > i)
                    {
                        cloneCalcData.DurationWithGadget = 0;
                        cloneCalcData.OutcomeWithGadget = 0;
                    }
                    sortingObjFiller.CalcDatas.Add(cloneCalcData);
                }
            }
        }
    }

    /// <summary>
    /// Builds one CalcData of type T for each running WorkData and skips stopped ones. Gadget
    /// values are filled only when exactly one gadget slot is used and the matching multiplier is
    /// nonzero; otherwise they keep their defaults.
    /// </summary>
    private void FillList<T>(WorkData[] input, ref List<CalcData> calcDataList) where T : CalcData, new()
    {
        foreach (var data in input)
        {
            if (!data.IsRunning)
                continue;

            var calcData = new T();
            calcData.Duration = (int)(data.GetDuration() / 1000);
            calcData.Outcome = data.GetOutput();
            calcData.WorkData = data;

            // XP is set before the boosts, which are worked out from it.
            calcData.XP = data.GetXP(true);

            if (calcData.WorkData.GadgetSlot.Count == 1)
            {
                var slotMulti = calcData.WorkData.GadgetSlot[0].GetCurrentLevel<HelperLevel>().outcomeMultiplicator;
                if (slotMulti != 0)
                {
                    // Multipliers are percentages: Outcome 200 with outcomeMultiplicator 50 gives
                    // 2 * 50 = 100 extra, so OutcomeWithGadget is 300.
                    var percentageValue = calcData.Outcome / 100;
                    percentageValue = percentageValue * slotMulti;
                    calcData.OutcomeWithGadget = calcData.Outcome + percentageValue;
                }

                var slotXPMulti = calcData.WorkData.GadgetSlot[0].GetCurrentLevel<HelperLevel>().xpMultiplicator;
                if (slotXPMulti != 0)
                {
                    var percentageValue = calcData.XP / 100;
                    percentageValue = percentageValue * slotXPMulti;
                    calcData.XPWithGadget = calcData.XP + percentageValue;
                }

                var slotTimeMulti = calcData.WorkData.GadgetSlot[0].GetCurrentLevel<HelperLevel>().timeMultiplicator;
                if (slotTimeMulti != 0)
                {
                    // The time multiplier is also divided by 1000: Duration 120 with
                    // timeMultiplicator 500 gives 1.2 * 0.5 = 0.6, so DurationWithGadget is 120.6.
                    var percentageValue = calcData.Duration / 100f;
                    percentageValue = percentageValue * (slotTimeMulti / 1000);
                    calcData.DurationWithGadget = calcData.Duration + percentageValue;
                }

                calcData.GadgetTime = calcData.WorkData.GadgetSlot[0].GetConfig<HelperConfig>().Duration;
            }

            calcDataList.Add(calcData);
        }
    }

    /// <summary>
    /// Returns the smallest elapsed seconds since any job's start, which belongs to the newest job.
    /// Example: jobs started 300 and 45 seconds ago give 45.
    /// </summary>
    private int GetLatestStartTime(List<CalcData> calcDatas)
    {
        double latestStartTimeStamp = double.MaxValue;
        var now = ServerTime.GetCurrentSyncedTime();
        foreach (var calcData in calcDatas)
        {
            var time = (now - calcData.WorkData.GetStartTime());
            if (time.TotalSeconds < latestStartTimeStamp)
                latestStartTimeStamp = time.TotalSeconds;
        }

        return (int)latestStartTimeStamp;
    }
}
//Sorting

public class SortingObj : ICloneable
{
    public SortingObj()
    {
        CalcDatas = new List<CalcData>();
    }

    public int Duration { get; set; }

    public List<CalcData> CalcDatas { get; set; }

    /// <summary>
    /// Puts the same CalcData references into a new list. Adding to one list leaves the other
    /// unchanged, but both lists share the items.
    /// </summary>
    public object Clone()
    {
        var obj = new SortingObj();
        foreach (var item in CalcDatas)
        {
            obj.CalcDatas.Add(item);
        }
        return obj;
    }
}
