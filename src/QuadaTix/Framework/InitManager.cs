namespace QuadaTix.Framework
{
    /// <summary>
    /// Start settings of the game; Debug turns on the debug tools and logs.
    /// </summary>
    public class InitManager : MonoSingleton<InitManager>
    {
        public bool Debug;

        public static bool StaticDebug;

        protected override void Awake()
        {
            base.Awake();
            StaticDebug = Debug;
        }
    }
}
