using System;
using System.Collections.Generic;
namespace Framework.Wp7
{
    public static class StringEnumerableExtensionMethods
    {
        // This string method concatenates all the strings of a IEnumerable<string> according to
        // the separator.
        public static string ToString(this IEnumerable<string> a_StringArray, string a_Separator)
        {
            string l_String = string.Empty;
            if (a_StringArray != null)
            {
                foreach (string l_Item in a_StringArray)
                {
                    // A separator is added only once the result is non-empty, so leading empty
                    // items vanish. Example: {"", "a", "b"} with "," gives "a,b".
                    if (l_String != String.Empty) l_String += a_Separator;
                    l_String += l_Item;
                }
            }
            return l_String;
        }
    }
}
