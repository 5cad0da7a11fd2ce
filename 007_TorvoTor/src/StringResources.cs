/// <summary>
/// The add-in's own strings, hidden behind numbers. No table of them ships with the code, so each
/// number comes back as a neutral placeholder built from the number itself.
/// </summary>
public static class StringResources
{
    /// <summary>
    /// Gets the string hidden under the given number.
    /// </summary>
    /// <param name="id">the number of the string</param>
    /// <returns>a placeholder built from the number, e.g. "[564419369]"</returns>
    public static string GetString(int id) => "[" + id + "]";
}
