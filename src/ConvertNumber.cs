/*
 * Formats a number as short text with a thousands suffix. It divides by 1000 until the value is
 * below 1000 and keeps one truncated decimal when a suffix applies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ConvertNumber
{
    static bool isInit = false;
    static List<string> suffixes = new List<string> { "", "k", "M", "B", "T", "Q", "S" };

    /// <summary>
    /// A negative int makes Convert.ToUInt64 throw OverflowException; the ulong result goes on to
    /// the double overload.
    /// </summary>
    public static string ToText(int number)
    {
        return ToText(Convert.ToUInt64(number));
    }

    public static string ToText(double number)
    {
        // On first use, suffixes X0 to X101 are appended after the seven named ones, so indices up
        // to 108 have text.
        if (!isInit)
        {
            for (int a = 0; a < 102; ++a)
                suffixes.Add("X" + a);

            isInit = true;
        }
        int suffixIndex = 0;
        while (number >= 1000)
        {
            number /= 1000;
            suffixIndex++;
        }

        if (suffixIndex >= suffixes.Count)
            return "ERROR!!! " + suffixIndex;


        // Example: 1,234,567 is divided twice to 1.234567 and gives "1.2M"; 999.9 stays at index 0
        // and floors to "999".
        if (suffixIndex != 0)
            return (Math.Truncate(number * 10) / 10) + suffixes[suffixIndex];
        else
        {
            return string.Format("{0:0}", Math.Floor(number)) + suffixes[suffixIndex];
        }
    }
}
