/*
 * Fills a Dropdown's options with translations of _Terms. It refreshes on Start, on enable and on
 * each LocalizationManager localize event until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/Localize Dropdown")]  
	public class LocalizeDropdown : MonoBehaviour 
	{
		public List<string> _Terms = new List<string>();

		public void Start()  { LocalizationManager.OnLocalizeEvent += OnLocalize; OnLocalize(); }
		public void OnDestroy() { LocalizationManager.OnLocalizeEvent -= OnLocalize;  }

		void OnEnable()  	{	OnLocalize();  }

		public void OnLocalize ()
		{
			// Does nothing on disabled or inactive objects or before a current language is set.
			// OnEnable catches up when the object becomes active again.
			if (!enabled || this.gameObject==null || !this.gameObject.activeInHierarchy) return;

			if (string.IsNullOrEmpty(LocalizationManager.CurrentLanguage)) 
				return;

			UpdateLocalization();
		}

		public void UpdateLocalization ()
		{
			Dropdown UIDropdown = GetComponent<Dropdown>();
			if (UIDropdown==null) 
				return;

			// Options are rebuilt in _Terms order, so the selected index keeps pointing at the
			// same term.
			UIDropdown.options.Clear();
			foreach (string term in _Terms)
			{
				string Translation = LocalizationManager.GetTermTranslation(term);
				UIDropdown.options.Add( new Dropdown.OptionData(Translation) );
			}
			UIDropdown.RefreshShownValue();
		}
	}
}
