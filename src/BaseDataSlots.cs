/*
 * Keeps an ordered list of BaseData references, saved as a list of their unique ids and rebuilt
 * from those ids after loading. Every change goes through the Slots setter. Once the object is
 * initialized, that setter rewrites the id list from the object list and asks the player data to
 * save. After deserialization, InitAll has to run once the prank, room and item lists of the
 * player data are loaded, so that each registered instance can find its ids there. A small
 * index-based enumerator walks the live object list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;

[System.Serializable]
public class BaseDataSlots : IEnumerable
{
    public static List<BaseDataSlots> AllSlots = new List<BaseDataSlots>();

    [SerializeField] List<int> slotIDs;
    /// <summary>
    /// Not serialized; it is filled only at runtime, from the add and set calls or from Init.
    /// </summary>
    List<BaseData> slots;

    /// <summary>
    /// While false, the Slots setter only swaps the list and leaves slotIDs and saving alone.
    /// </summary>
    bool _isInit = false;

    /// <summary>
    /// Every instance registers itself so InitAll can rebuild the object references after loading;
    /// InitAll then empties the list.
    /// </summary>
    public BaseDataSlots()
    {
        AllSlots.Add(this);
        slots = new List<BaseData>();
        slotIDs = new List<int>();
        _isInit = true;
    }

    /// <summary>
    /// The registry is cleared afterwards, so a second call does not touch instances that were
    /// already initialized.
    /// </summary>
    public static void InitAll()
    {
        foreach (var slot in AllSlots)
        {
            slot.Init();
        }
        AllSlots.Clear();
    }

    public List<BaseData> Slots
    {
        get { return slots; }
        set
        {
            slots = value;

            if (!_isInit)
                return;

            slotIDs.Clear();

            foreach (BaseData baseData in slots)
            {
                slotIDs.Add(baseData.uniqueId);
            }

            MonoSingleton<PlayerManager>.Instance.Data.Save();
        }
    }

    /// <summary>
    /// For T = BaseData the live list itself is returned, so edits made to it skip the id sync. For
    /// narrower types a new filtered list is built: slots holding a RoomData and a PrankData give a
    /// one-element list for T = RoomData.
    /// </summary>
    public List<T> GetSlots<T>() where T : BaseData
    {
        if (typeof(T) == typeof(BaseData))
            return Slots as List<T>;

        List<T> list = new List<T>();
        foreach (var baseData in Slots)
        {
            if (baseData is T)
                list.Add(baseData as T);
        }

        return list;
    }

    /// <summary>
    /// For T = BaseData the given list becomes the stored list itself; otherwise its items are
    /// copied into a new BaseData list. In both cases the setter then rebuilds the ids and saves.
    /// </summary>
    public void SetSlots<T>(List<T> list) where T : BaseData
    {
        if (typeof(T) == typeof(BaseData))
        {
            Slots = list as List<BaseData>;
            return;
        }

        var l = new List<BaseData>();

        foreach (var item in list)
        {
            l.Add(item);
        }

        Slots = l;
    }

    /// <summary>
    /// _isInit is cleared during the conversion so that the Slots assignments in FillSlotList do
    /// not clear slotIDs while the foreach is still walking it; such a change would make the
    /// enumerator throw.
    /// </summary>
    public void Init()
    {
        _isInit = false;
        ConvertSlotIDsToSlots();
        _isInit = true;
    }

    /// <summary>
    /// Each id is searched in the prank, room and item lists in that order, and every match is
    /// appended. An id that matches nothing is skipped.
    /// </summary>
    void ConvertSlotIDsToSlots()
    {
        foreach (var id in slotIDs)
        {
            FillSlotList(MonoSingleton<PlayerManager>.Instance.Data.Pranks, id);
            FillSlotList(MonoSingleton<PlayerManager>.Instance.Data.Rooms, id);
            FillSlotList(MonoSingleton<PlayerManager>.Instance.Data.Items, id);
        }
    }

    void FillSlotList<T>(List<T> baseDataList, int slotID) where T : BaseData
    {
        BaseData itemData = FindBaseDataById(baseDataList, slotID);

        if (itemData == null)
            return;

        slots.Add(itemData);
        Slots = slots;
    }

    /// <summary>
    /// Linear search that returns the first entry with the id, or null.
    /// </summary>
    BaseData FindBaseDataById<T>(List<T> baseDataList, int slotID) where T : BaseData
    {
        for (int a = 0; a < baseDataList.Count; ++a)
            if (baseDataList[a].uniqueId == slotID)
                return baseDataList[a];

        return null;
    }

    /// <summary>
    /// Add, Remove, Clear, RemoveAt and the indexer all change the list in place and then assign it
    /// back, so the setter resyncs the ids and saves.
    /// </summary>
    internal void Add<T>(T itemData) where T : BaseData
    {
        slots.Add(itemData);
        Slots = slots;
    }

    internal void Remove<T>(T itemData) where T : BaseData
    {
        slots.Remove(itemData);
        Slots = slots;
    }

    internal void Clear()
    {
        slots.Clear();
        Slots = slots;
    }

    internal void RemoveAt(int slot)
    {
        slots.RemoveAt(slot);
        Slots = slots;
    }

    public int Count
    {
        get { return Slots.Count; }
    }

    public BaseData this[int key]
    {
        get { return slots[key]; }
        set
        {
            slots[key] = value;
            Slots = slots;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// foreach over this class binds to this public method and gets an enumerator over the live
    /// list.
    /// </summary>
    public BaseDataSlotsEnum GetEnumerator()
    {
        return new BaseDataSlotsEnum(slots);
    }

}

/// <summary>
/// Index-based enumerator: position starts at -1 and MoveNext advances before any read, so the
/// first Current is element 0.
/// </summary>
public class BaseDataSlotsEnum : IEnumerator
{
    int position = -1;

    List<BaseData> _slots = new List<BaseData>();

    public BaseDataSlotsEnum(List<BaseData> slots)
    {
        _slots = slots;
    }

    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    public BaseData Current
    {
        get
        {
            try
            {
                return _slots[position];
            }
            catch (IndexOutOfRangeException)
            {
                throw new InvalidOperationException();
            }
        }
    }

    public bool MoveNext()
    {
        position++;
        return position < _slots.Count;
    }

    public void Reset()
    {
        position = -1;
    }

}
