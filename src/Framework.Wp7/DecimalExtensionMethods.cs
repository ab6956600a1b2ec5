/*
 * Formats a nullable decimal with a format string, and gives an empty string when it holds no
 * value.
 */
namespace Framework.Wp7
{
    public static class DecimalExtensionMethods
    {
        public static string FormatOrEmptyIfNull(this decimal? a_Decimal, string a_Format)
        {
            if (!a_Decimal.HasValue) return string.Empty;
            return a_Decimal.Value.ToString(a_Format);
        }
    }
}
