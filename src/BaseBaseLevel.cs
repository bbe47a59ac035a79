/*
 * Empty class used as the type bound for the level lookups in BaseData.
 */
using UnityEngine;

public class BaseBaseLevel
{
 
}
