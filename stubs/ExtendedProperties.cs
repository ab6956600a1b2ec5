// Stand-in for the device's Microsoft.Phone.Info properties: TryGetValue answers from the
// properties that the starting program or a test sets in Properties.
using System.Collections.Generic;

namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        public static Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        // ---
        public static bool TryGetValue(string a_PropertyName, out object a_PropertyValue)
        {
            return Properties.TryGetValue(a_PropertyName, out a_PropertyValue);
        }
    }

    public static class UserExtendedProperties
    {
        public static Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        // ---
        public static bool TryGetValue(string a_PropertyName, out object a_PropertyValue)
        {
            return Properties.TryGetValue(a_PropertyName, out a_PropertyValue);
        }
    }
}
