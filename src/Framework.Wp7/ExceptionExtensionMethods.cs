/*
 * Flattens an exception and its chain of inner exceptions into one log line, outermost first.
 */
using System;
namespace Framework.Wp7
{
    public static class ExceptionExtensionMethods
    {
        public static string ToDeepLogString(this Exception a_Exception, bool a_WithCallStack)
        {
            string l_ExceptionString = string.Empty;
            Exception l_Exception = a_Exception;
            while (l_Exception != null)
            {
                // Each level adds its own ">>> " prefix, so an outer message A wrapping B gives
                // ">>> A>>> B" when no call stack is requested.
                l_ExceptionString += ">>> " + l_Exception.Message;
                if (a_WithCallStack)
                {
                    l_ExceptionString += " ||| StackTrace: ||| " + l_Exception.StackTrace;
                }
                l_Exception = l_Exception.InnerException;
            }
            return l_ExceptionString;
        }
    }
}
