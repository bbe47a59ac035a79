/*
 * Per-level room settings, currency caps and a base input, with no caps by default.
 */
using UnityEngine;

[System.Serializable]
public class RoomLevel : BaseLevel
{
    public CurrencyCap[] CurrencyCaps;
    public int BaseInput;

    public RoomLevel()
    {
        CurrencyCaps = new CurrencyCap[0];
    }
}
