/*
 * Sets the current language to _Language on ApplyLanguage and leaves it unchanged when that
 * language is not available.
 */
using UnityEngine;


namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Button")]  
	public class SetLanguage : MonoBehaviour 
	{
		public string _Language;
	
		void OnClick()  { ApplyLanguage (); }

		public void ApplyLanguage()
		{
			if (LocalizationManager.HasLanguage(_Language))
				LocalizationManager.CurrentLanguage = _Language;
		}
	}
}
