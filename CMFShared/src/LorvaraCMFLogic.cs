/*
 * Holds rules that decide which input fields apply, based on design code or prop count. Every
 * comparison is by reference against the shared instances.
 */
using CMFShared.DataStructure;

namespace CMFShared
{
	public class LorvaraCMFLogic
	{
		public static bool IsDeckProppingWidthApplicable(LorvaraCMFDeckProppingNumber DeckProppingNumber)
		{
			return !(DeckProppingNumber == LorvaraCMFDeckProppingNumber.NOPROPS);
		}

		public static bool IsSuperDeadParFactorApplicable(LorvaraCMFDesignCode designCode)
		{
			return designCode == LorvaraCMFDesignCode.BS5950;
		}

		public static bool IsFireParFactorApplicable(LorvaraCMFDesignCode designCode)
		{
			return designCode == LorvaraCMFDesignCode.BS5950;
		}

		/// <summary>
		/// Parses grade as a number, so "500" gives false and non-numeric text throws
		/// FormatException.
		/// </summary>
		public static bool IsFibreDosageApplicable(LorvaraCMFDesignCode designCode, string grade)
		{
			return (designCode == LorvaraCMFDesignCode.BS5950) && (double.Parse(grade) != 500);
		}
	}
}
