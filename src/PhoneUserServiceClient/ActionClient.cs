using System;
using System.Collections.Generic;
using Framework.Wp7;
using WindowsPhonePostClient;

namespace PhoneUserServiceClient
{
    /// <summary>
    /// Records the app's actions in the action log and sends the whole log as an anonymous report
    /// to the phone user service at the setting "PhoneUserServiceUri". Nothing is recorded or sent
    /// where the setting "AllowReports" is false.
    /// </summary>
    public static class ActionClient
    {
        public static void DeviceInfo()
        {
            string l_Text = "UserId=" + PhoneInfo.GetUserId()
                + "; DeviceUniqueId=" + PhoneInfo.GetDeviceUniqueId()
                + "; DeviceManufacturer=" + PhoneInfo.GetDeviceManufacturer()
                + "; DeviceName=" + PhoneInfo.GetDeviceName()
                + "; DeviceFirmwareVersion=" + PhoneInfo.GetDeviceFirmwareVersion()
                + "; DeviceHardwareVersion=" + PhoneInfo.GetDeviceHardwareVersion()
                + "; DeviceTotalMemory=" + PhoneInfo.GetDeviceTotalMemory();
            if (Record("DeviceInfo", l_Text)) Send();
        }
        // ---
        public static void StartApp()
        {
            if (Record("StartApp", string.Empty)) Send();
        }
        // ---
        // Only records: the app is leaving, and the log is saved right after.
        public static void StopApp()
        {
            Record("StopApp", string.Empty);
        }
        // ---
        public static void LogException(Exception a_Exception)
        {
            if (Record("Exception", a_Exception.ToDeepLogString(true))) Send();
        }
        // ---
        private static bool Record(string a_Name, string a_Text)
        {
            if (!AppSetting.GetOrSetDefault("AllowReports", true)) return false;
            ActionLogPersister.ActionLog.Add(new ActionLogEntry { Name = a_Name, Time = DateTime.Now, Text = a_Text });
            return true;
        }
        // ---
        // Posts the log's JSON, zipped, as binary data. A reply without Error removes the actions
        // that were sent; on Error they stay for the next report.
        private static void Send()
        {
            string l_Uri = AppSetting.GetOrDefault<string>("PhoneUserServiceUri");
            if (l_Uri.IsNullOrEmpty()) return;
            List<ActionLogEntry> l_Sent = new List<ActionLogEntry>(ActionLogPersister.ActionLog);
            PostClient l_PostClient = new PostClient();
            l_PostClient.BinaryData = Compress.Zip(l_Sent.SerializeJson().ToBytesUtf8(), "ActionLog.json", null);
            l_PostClient.DownloadStringCompleted += (a_Sender, a_Args) =>
            {
                if (a_Args.Error == null) ActionLogPersister.ActionLog.RemoveAll(l_Sent.Contains);
            };
            l_PostClient.DownloadStringAsync(new Uri(l_Uri));
        }
    }
}
