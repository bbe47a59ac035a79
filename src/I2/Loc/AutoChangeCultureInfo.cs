using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// From Start on, the localization manager may switch culture info to match the chosen
    /// language.
    /// </summary>
    public class AutoChangeCultureInfo : MonoBehaviour
    {
        // Start is called before the first frame update
        public void Start() => LocalizationManager.EnableChangingCultureInfo(true);
    }
}
