using UnityEngine;

namespace QuadaTix.Framework
{
    /// <summary>
    /// Marks the object of one layer. The object stays active while hidden; its canvas is what
    /// UIManager turns on and off, so the layer's scripts keep running.
    /// </summary>
    public class LayerConfig : MonoBehaviour
    {
        public Layer Layer;

        public View View
        {
            get { return GetComponent<View>(); }
        }

        public bool Visible
        {
            get { return GetComponent<Canvas>().enabled; }
            set { GetComponent<Canvas>().enabled = value; }
        }
    }
}
