/*
 * Prank level type that adds nothing to BaseLevel.
 */
using System;
using UnityEngine;

[Serializable]
public class PrankLevel : BaseLevel
{
}
