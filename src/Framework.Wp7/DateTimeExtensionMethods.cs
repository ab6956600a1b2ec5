/*
 * Rounds a date and time to a step of minutes. It first rounds to the nearest whole minute, then
 * moves up, down or to the nearest multiple of the step, counted from the start of the hour.
 */
using System;
namespace Framework.Wp7 {
    public static class DateTimeExtensionMethods {

		public enum Rounding { Up, Down, Exact };

		public static DateTime SmallDateTimeMin = new DateTime(1900, 1, 1);

		public static DateTime SmallDateTimeMax = new DateTime(2079, 6, 6);

		public static DateTime RoundToMinutes(this DateTime a_DateTime, int a_Minutes, Rounding a_Rounding) {

			int l_SecondsRounding;
			// Thirty seconds or more counts as an extra minute. Rebuilding the value below drops
			// seconds, milliseconds and the DateTimeKind.
			if (a_DateTime.Second < 30)
				l_SecondsRounding = 0;
			else
				l_SecondsRounding = 1;
			// Remove any seconds passed and add to rounding if necessary.
			DateTime l_DateTime = new DateTime(a_DateTime.Year, a_DateTime.Month, a_DateTime.Day, a_DateTime.Hour, a_DateTime.Minute, 0).AddMinutes(l_SecondsRounding);
			// There is a remainder of minute rounding, so do rounding now based on given configuration.
			int l_Difference = l_DateTime.Minute % a_Minutes;
			if (l_Difference > 0) {
				switch (a_Rounding) {
					case Rounding.Exact:
						// Ties go up. With 15-minute steps, 10:07:45 first becomes 10:08, and the
						// remainder 8 meets (15 + 1) / 2 = 8, so 7 minutes are added to give
						// 10:15. Down would give 10:00.
						if (l_Difference >= (a_Minutes + 1) / 2)
							l_DateTime = l_DateTime.AddMinutes(a_Minutes - l_Difference);
						else
							l_DateTime = l_DateTime.AddMinutes(-1 * l_Difference);
						break;
					case Rounding.Up:
						l_DateTime = l_DateTime.AddMinutes(a_Minutes - l_Difference);
						break;
					case Rounding.Down:
						l_DateTime = l_DateTime.AddMinutes(-1 * l_Difference);
						break;
				}
			}

			return l_DateTime;
		}

		/// <summary>
		/// Uses Rounding.Exact, the nearest multiple.
		/// </summary>
		public static DateTime RoundToMinutes(this DateTime a_DateTime, int a_Minutes) {
			return a_DateTime.RoundToMinutes(a_Minutes, Rounding.Exact);
		}

    }

}
