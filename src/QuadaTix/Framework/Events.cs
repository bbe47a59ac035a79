/*
 * Holds the gameplay status and passes on two kinds of change. Setting GameplayStatus hands the
 * old and new values to OnGameplayStatusChange. FireLayerChange hands a layer and its action to
 * OnLayerChange.
 */
namespace QuadaTix.Framework
{
    /// <summary>
    /// Framework-wide events: the gameplay status and layer changes.
    /// </summary>
    public class Events : Singleton<Events>
    {
        public delegate void GameplayStatusChange(GameplayStatus oldStatus, GameplayStatus newStatus);

        public event GameplayStatusChange OnGameplayStatusChange;

        public delegate void LayerChange(Layer layer, UIAction action);

        public event LayerChange OnLayerChange;

        private GameplayStatus gameplayStatus = GameplayStatus.Base;

        public GameplayStatus GameplayStatus
        {
            get { return gameplayStatus; }
            // The event fires on every set, even when the new value equals the old one, so
            // listeners can receive identical old and new statuses.
            set
            {
                var old = gameplayStatus;
                gameplayStatus = value;
                if (OnGameplayStatusChange != null)
                    OnGameplayStatusChange(old, value);
            }
        }

        public void FireLayerChange(Layer layer, UIAction action)
        {
            if (OnLayerChange != null)
                OnLayerChange(layer, action);
        }
    }
}
