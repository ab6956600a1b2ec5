/*
 * Exposes three application settings as static properties, each stored through AppSetting under
 * its own key. Each getter falls back to a default when the key has no value: null for FirstStart
 * and true for NormalizeAudio and AllowReports.
 */
using System;
using System.IO.IsolatedStorage;
using Framework.Wp7;

namespace RingtoneRecorder
{
    public class AppSettings
    {
        public static DateTime? FirstStart
        {
            get { return AppSetting.GetOrSetDefault("FirstStart", default(DateTime?)); }
            set { AppSetting.Set("FirstStart", value); }
        }

        public static bool NormalizeAudio
        {
            get { return AppSetting.GetOrSetDefault("NormalizeAudio", true); }
            set { AppSetting.Set("NormalizeAudio", value); }
        }

        public static bool AllowReports
        {
            get { return AppSetting.GetOrSetDefault("AllowReports", true); }
            set { AppSetting.Set("AllowReports", value); }
        }
    }
}
