using System;
using UnityEngine;

namespace QuadaTix.Framework
{
    /// <summary>
    /// Whether swiping between screens is allowed; popups and tutorials turn it off.
    /// </summary>
    public static class SwipeDetector
    {
        public static bool active = true;
    }

    public static class Print
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }

        public static void Log(string message, Color color)
        {
            Debug.Log(message);
        }
    }

    [Serializable]
    public struct Vector2i
    {
        public int x;
        public int y;
    }

    public static class NumberExtensions
    {
        public static string ToText(this double number)
        {
            return ConvertNumber.ToText(number);
        }
    }

    /// <summary>
    /// Clears what the game stored outside the save: the player's preferences.
    /// </summary>
    public class DataManagement : Singleton<DataManagement>
    {
        public void Reset()
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
