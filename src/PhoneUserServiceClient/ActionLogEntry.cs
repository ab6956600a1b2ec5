using System;

namespace PhoneUserServiceClient
{
    /// <summary>
    /// One action of the app in the action log.
    /// </summary>
    public class ActionLogEntry
    {
        public string Name { get; set; }
        public DateTime Time { get; set; }
        public string Text { get; set; }
    }
}
