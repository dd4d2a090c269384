/// <summary>
/// String helpers.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// Lowercases only the first character, culture-invariantly; a null or empty string comes back
    /// unchanged.
    /// </summary>
    public static string FirstLetterLowercase(this string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }

        return char.ToLowerInvariant(str[0]) + str.Substring(1);
    }
}
