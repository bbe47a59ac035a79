using System;
using UnityEngine;

namespace QuadaTix.Framework
{
    /// <summary>
    /// The script of a layer. UIManager calls onShow and onHide when the layer's visibility changes.
    /// UpdateView is raised whenever player data changes, so every view can refresh itself.
    /// </summary>
    public abstract class View : MonoBehaviour
    {
        public static Action UpdateView;

        public abstract void onShow();

        public abstract void onHide();

        public abstract void onRefresh();
    }
}
