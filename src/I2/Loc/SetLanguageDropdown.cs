/*
 * On enable, lists every available language in a Dropdown and selects the current one. It then
 * sets the current language from the chosen option's text.
 */
using UnityEngine;
using UnityEngine.UI;


namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Dropdown")]  
	public class SetLanguageDropdown : MonoBehaviour 
	{
		void OnEnable()
		{
			Dropdown UIDropdown = GetComponent<Dropdown>();
			if (UIDropdown==null) 
				return;

			string currentLanguage = LocalizationManager.CurrentLanguage;
			// Loads sources first when none are loaded, so the list is built from them.
			if (LocalizationManager.Sources.Count==0)
				LocalizationManager.UpdateSources();
			var languages = LocalizationManager.GetAllLanguages();

			UIDropdown.ClearOptions();
			UIDropdown.AddOptions(languages);
			UIDropdown.value = languages.IndexOf(currentLanguage);
			// Removing the listener before adding it stops repeated enables from stacking
			// listeners.
			UIDropdown.onValueChanged.RemoveListener(OnValueChanged);
			UIDropdown.onValueChanged.AddListener(OnValueChanged);
			
		}
		void OnValueChanged (int index)
		{
			Dropdown UIDropdown = GetComponent<Dropdown>();
			// A negative index, as IndexOf gives when the current language is not listed, falls
			// back to the first option.
			if (index<0)
			{
				index = 0;
				UIDropdown.value = index;
			}

			LocalizationManager.CurrentLanguage = UIDropdown.options[index].text;
		}
	}
}
