/*
 * Finds the scene object marked with a given layer and caches its entry per layer, so the scene is
 * searched only when there is no usable cached entry. Each entry also carries the UIAction last
 * recorded for its layer, and GetAction reads that action back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuadaTix.Framework
{
    /// <summary>
    /// Finds each layer's object in the scene and remembers the last action switched on it.
    /// </summary>
    public class LayerManager : Singleton<LayerManager>
    {
        public class LayerEntry
        {
            public Layer Layer;
            public LayerConfig LayerConfig;
            public UIAction Action;

            public View View
            {
                get { return LayerConfig.View; }
            }
        }

        private readonly Dictionary<Layer, LayerEntry> entries = new Dictionary<Layer, LayerEntry>();

        public LayerEntry GetLayerEntry(Layer layer)
        {
            LayerEntry entry;
            // An entry whose LayerConfig was destroyed compares equal to null under Unity's object
            // equality, so it is searched for again instead of being returned.
            if (entries.TryGetValue(layer, out entry) && entry.LayerConfig != null)
            {
                return entry;
            }

            // The true argument includes inactive objects, so a layer whose object is disabled is
            // still found. If several configs share a layer, the first one found wins.
            foreach (var config in Object.FindObjectsOfType<LayerConfig>(true))
            {
                if (config.Layer == layer)
                {
                    entry = new LayerEntry { Layer = layer, LayerConfig = config };
                    // Replacing a stale entry drops the Action that was recorded on it.
                    entries[layer] = entry;
                    return entry;
                }
            }

            Debug.LogError("Layer " + layer + " is not in the scene");
            return null;
        }

        public UIAction GetAction(Layer layer)
        {
            LayerEntry entry;
            // A layer that has never been looked up reports None.
            return entries.TryGetValue(layer, out entry) ? entry.Action : UIAction.None;
        }
    }
}
