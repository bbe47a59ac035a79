using System.Collections.Generic;

/// <summary>
/// The groups of the offline calculation, each holding the items that end at its duration.
/// </summary>
public class SortingList
{
    public List<SortingObj> List { get; private set; }

    public SortingList()
    {
        List = new List<SortingObj>();
    }

    public int Count
    {
        get { return List.Count; }
    }

    public SortingObj this[int index]
    {
        get { return List[index]; }
    }

    public void Add(SortingObj sortingObj)
    {
        List.Add(sortingObj);
    }

    public void Add(int duration, CalcData calcData)
    {
        var sortingObj = new SortingObj { Duration = duration };
        sortingObj.CalcDatas.Add(calcData);
        List.Add(sortingObj);
    }

    /// <summary>
    /// The index of the group with this duration, or -1.
    /// </summary>
    public int CheckListHasDuration(int duration)
    {
        return List.FindIndex(item => item.Duration == duration);
    }

    public SortingList Clone()
    {
        var clone = new SortingList();
        foreach (var item in List)
        {
            clone.Add((SortingObj)item.Clone());
        }
        return clone;
    }
}
