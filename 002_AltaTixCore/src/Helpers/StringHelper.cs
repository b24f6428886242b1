/*
 * Extension helpers for strings: a null-or-empty check and capitalising only the first character.
 */
namespace AltaTix.Core.Helpers
{
    public static class StringHelper
    {
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static string FirstCharToUpper(this string value) =>
            string.IsNullOrEmpty(value) ? value : char.ToUpper(value[0]) + value.Substring(1);
    }
}
