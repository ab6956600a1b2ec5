/*
 * Formats a TimeSpan as short text whose layout depends on its total length in seconds.
 */
using System;
namespace Framework.Wp7
{
    public static class TimespanExtensionMethods
    {
        public static string ShortDisplay(this TimeSpan a_TimeSpan)
        {
            // Up to 60 seconds prints the raw TotalSeconds with any fraction, such as "1.5s". Up
            // to 3600 seconds shows minutes and seconds without padding, so 125 seconds gives
            // "2:5m". Up to 216000 seconds, which is 60 hours, the hours come from the truncated
            // TotalHours.
            if (a_TimeSpan.TotalSeconds <= 60)
                return a_TimeSpan.TotalSeconds + "s";
            else if (a_TimeSpan.TotalSeconds <= 3600)
                return a_TimeSpan.Minutes + ":" + a_TimeSpan.Seconds + "m";
            else if (a_TimeSpan.TotalSeconds <= 216000)
                return (int)a_TimeSpan.TotalHours + ":" + a_TimeSpan.Minutes + ":" + a_TimeSpan.Seconds;
            else
                return a_TimeSpan.ToString();
        }
    }
}
