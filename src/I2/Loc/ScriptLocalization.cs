/*
 * Static shortcuts to LocalizationManager.GetTermTranslation. The one-argument form applies the
 * right-to-left fix only when the current language is right-to-left, and the others pass the
 * caller's RTL options through.
 */
using UnityEngine;


namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static string Get( string Term )
		{
			return LocalizationManager.GetTermTranslation(Term,LocalizationManager.IsRight2Left);
		}

		public static string Get( string Term, bool FixForRTL )
		{
			return LocalizationManager.GetTermTranslation(Term,FixForRTL);
		}

		public static string Get( string Term, bool FixForRTL, int maxLineLengthForRTL)
		{
			return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL);
		}

		public static string Get( string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers)
		{
			return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreNumbers);
		}

	}
}
