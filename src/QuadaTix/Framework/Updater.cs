using System;
using System.Collections.Generic;

namespace QuadaTix.Framework
{
    /// <summary>
    /// Raises OnUpdate every frame for objects that are no MonoBehaviour or listen only for a while,
    /// and runs actions on the next frame.
    /// </summary>
    public class Updater : MonoSingleton<Updater>
    {
        public event Action OnUpdate;

        private List<Action> nextFrame = new List<Action>();

        public void ExecuteNextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        private void Update()
        {
            var actions = nextFrame;
            nextFrame = new List<Action>();
            foreach (var action in actions)
            {
                action();
            }

            if (OnUpdate != null)
                OnUpdate();
        }
    }
}
