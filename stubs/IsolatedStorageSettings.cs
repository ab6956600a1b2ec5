// Stand-in for the phone's IsolatedStorageSettings: the application's settings store, holding the
// values for the run.
using System.Collections.Generic;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageSettings : Dictionary<string, object>
    {
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();
        // ---
        public bool Contains(string a_Key)
        {
            return ContainsKey(a_Key);
        }
    }
}
