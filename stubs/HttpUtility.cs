// Stand-in for Silverlight's System.Net.HttpUtility: hands on to System.Net.WebUtility.
namespace System.Net
{
    public static class HttpUtility
    {
        public static string HtmlEncode(string a_Html)
        {
            return WebUtility.HtmlEncode(a_Html);
        }
        // ---
        public static string UrlEncode(string a_Url)
        {
            return WebUtility.UrlEncode(a_Url);
        }
    }
}
