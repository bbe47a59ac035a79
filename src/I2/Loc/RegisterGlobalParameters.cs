/*
 * Base component that registers itself as a global parameter source while enabled. Subclasses
 * override GetParameterValue, which returns null for every name here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace I2.Loc
{
	public class RegisterGlobalParameters : MonoBehaviour, ILocalizationParamsManager
	{
		public virtual void OnEnable()
		{
			// The Contains check stops re-enables from adding duplicates. Relocalizing everything
			// makes the new values show at once.
			if (!LocalizationManager.ParamManagers.Contains(this))
			{
				LocalizationManager.ParamManagers.Add(this);
				LocalizationManager.LocalizeAll(true);
			}
		}

		public virtual void OnDisable()
		{
			LocalizationManager.ParamManagers.Remove(this);
		}

		public virtual string GetParameterValue (string ParamName)
		{
			return null;
		}
	}
}
