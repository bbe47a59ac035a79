/*
 * Wraps a term key that converts implicitly from and to string. Each conversion to string
 * translates the term again and applies the global localization parameters.
 */
using UnityEngine;
using System;
namespace I2.Loc
{
	[Serializable]
    public struct LocalizedString
    {
		public string mTerm;
		public bool   mRTL_IgnoreArabicFix;
		public int    mRTL_MaxLineLength;
		public bool   mRTL_ConvertNumbers;
	
		public static implicit operator string( LocalizedString s ) { return s.ToString ();}
        public static implicit operator LocalizedString(string term) { return new LocalizedString () { mTerm = term }; }

		public override string ToString ()
		{
			// The stored flags are negated, so their default false values turn the RTL fix on and
			// pass ignoreNumbers as true.
			var result = LocalizationManager.GetTermTranslation(mTerm, !mRTL_IgnoreArabicFix, mRTL_MaxLineLength, !mRTL_ConvertNumbers);
			LocalizationManager.ApplyLocalizationParams (ref result, null);
			return result;
		}
	}
}
