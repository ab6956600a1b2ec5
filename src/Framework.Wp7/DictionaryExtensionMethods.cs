using System.Collections.Generic;
namespace Framework.Wp7
{
    // Could also be made a generic dictionary extension with keys and values of any type, but this is an
    // special trimmed for my private use.
    public static class DictionaryExtensionMethods
    {
        public static int? FindKey(this IDictionary<int, object> a_Dictionary, string a_Value)
        {
            // Returns the first matching key in enumeration order. A non-string value makes the
            // cast throw.
            foreach (KeyValuePair<int, object> l_KeyValuePair in a_Dictionary)
                if (a_Value == (string)l_KeyValuePair.Value)
                    return l_KeyValuePair.Key;
            return null;
        }
    }
}
