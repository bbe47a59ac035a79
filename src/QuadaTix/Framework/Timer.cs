using System;
using System.Collections;
using UnityEngine;

namespace QuadaTix.Framework
{
    /// <summary>
    /// Runs an action once after some seconds of game time.
    /// </summary>
    public class Timer : Singleton<Timer>
    {
        public void Add(float seconds, Action action)
        {
            MonoSingleton<Updater>.Instance.StartCoroutine(Run(seconds, action));
        }

        private IEnumerator Run(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
