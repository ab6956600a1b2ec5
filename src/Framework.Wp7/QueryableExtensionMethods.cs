/*
 * Fetches the first or the single element of a sequence, and throws an exception with the given
 * message instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Framework.Wp7
{
    public static class QueryableExtensionMethods
    {
        public static T FirstOrException<T>(this IEnumerable<T> a_IQueryable, string a_Exception) where T : class
        {
            T l_Object = a_IQueryable.FirstOrDefault();
            // With the class constraint, default(T) is null. So this throws both for an empty
            // sequence and when the first element is itself null.
            if (l_Object == default(T)) throw new Exception(a_Exception);
            return l_Object;
        }
        // ---
        public static T SingleOrException<T>(this IEnumerable<T> a_IQueryable, string a_Exception) where T : class
        {
            // SingleOrDefault itself throws InvalidOperationException for more than one element,
            // before the null check here is reached.
            T l_Object = a_IQueryable.SingleOrDefault();
            if (l_Object == default(T)) throw new Exception(a_Exception);
            return l_Object;
        }
    }
}
