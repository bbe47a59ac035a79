using UnityEngine;
using UnityEngine.UI;

namespace QuadaTix.Framework
{
    /// <summary>
    /// A button that plays its sound, then runs its action, on every click of the Button beside it.
    /// </summary>
    public abstract class BaseButton : MonoBehaviour
    {
        protected string Sound;

        protected virtual void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            MonoSingleton<SoundManager>.Instance.Play(Sound);
            ButtonAction();
        }

        protected abstract void ButtonAction();
    }
}
