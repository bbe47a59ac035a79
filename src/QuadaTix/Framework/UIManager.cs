namespace QuadaTix.Framework
{
    /// <summary>
    /// Shows, hides or toggles layers. The view hears onShow or onHide when its visibility changes,
    /// the action is recorded, and Events.OnLayerChange tells everyone else.
    /// </summary>
    public class UIManager : MonoSingleton<UIManager>
    {
        /// <summary>
        /// The time is the fade a renderer would draw; the switch itself happens at once.
        /// </summary>
        public void Switch(Layer layer, UIAction action, float time = 0.3f)
        {
            var entry = Singleton<LayerManager>.Instance.GetLayerEntry(layer);
            if (entry != null)
            {
                Switch(entry.LayerConfig, action, time);
            }
        }

        public void Switch(LayerConfig layerConfig, UIAction action, float time = 0.3f)
        {
            var entry = Singleton<LayerManager>.Instance.GetLayerEntry(layerConfig.Layer);
            if (action == UIAction.Toggle)
            {
                action = layerConfig.Visible ? UIAction.Hide : UIAction.Show;
            }

            bool show = action == UIAction.Show;
            entry.Action = action;
            if (layerConfig.Visible != show)
            {
                layerConfig.Visible = show;
                var view = layerConfig.View;
                if (view != null)
                {
                    if (show)
                        view.onShow();
                    else
                        view.onHide();
                }
            }

            Singleton<Events>.Instance.FireLayerChange(layerConfig.Layer, action);
        }
    }
}
