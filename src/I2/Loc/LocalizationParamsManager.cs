/*
 * Stores named string parameters in a serialized list that the localization system queries through
 * ILocalizationParamsManager. When a value changes, it re-runs the Localize component on the same
 * GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace I2.Loc
{
	public class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
	{
		[Serializable]
		public struct ParamValue
		{
			public string Name;
			public string Value;
		}

		[SerializeField]
		public List<ParamValue> _Params = new List<ParamValue>();

		/// <summary>
		/// Linear search that returns the first matching value, or null when the name is absent or
		/// the list is null.
		/// </summary>
		public string GetParameterValue (string ParamName)
		{
			if (_Params!=null)
				for (int i=0, imax=_Params.Count; i<imax; ++i)
				{
					var name = _Params[i];
					if (name.Name==ParamName)
						return _Params[i].Value;
				}
			return null;
		}

		/// <summary>
		/// Updates the first entry with this name or appends a new one, so names stay unique
		/// through this method. ParamValue is a struct, so the copy is edited and then written back
		/// into the list.
		/// </summary>
		public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            bool updated = false;
			for (int i = 0, imax = _Params.Count; i < imax; ++i)
			{
				if (_Params[i].Name != ParamName) continue;
				var value = _Params[i];
				value.Value = ParamValue;
				_Params[i] = value;
				updated = true;
				break;
			}
            if (!updated)
            {
                _Params.Add(new ParamValue {
					Name = ParamName,
					Value = ParamValue
				});
            }
            // Pass false to set several parameters and then call OnLocalize once.
            if(localize)
				OnLocalize();
		}

		public void OnLocalize()
		{
			var localize = GetComponent<Localize>();
			if (localize != null)
				localize.OnLocalize(true);
		}
	}
}
