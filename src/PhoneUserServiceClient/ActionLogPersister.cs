using System.Collections.Generic;
using Framework.Wp7;

namespace PhoneUserServiceClient
{
    /// <summary>
    /// Holds the action log and keeps it in isolated storage across runs.
    /// </summary>
    public static class ActionLogPersister
    {
        private const string c_FileName = "ActionLog.zip";

        public static List<ActionLogEntry> ActionLog { get; private set; } = new List<ActionLogEntry>();
        // ---
        // Starts an empty log where nothing was saved yet.
        public static void LoadActionLog()
        {
            ActionLog = (List<ActionLogEntry>)ActionLog.LoadFromIsolatedStorageCompressed(c_FileName) ?? new List<ActionLogEntry>();
        }
        // ---
        public static void SaveActionLog()
        {
            ActionLog.SaveToIsolatedStorageCompressed(c_FileName);
        }
    }
}
