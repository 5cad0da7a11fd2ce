namespace TorvoTor.DataTypes.Numbers
{
    /// <summary>
    /// The strings this library keeps hidden behind numbers. No table of them ships here, so each
    /// number gives a placeholder built from it.
    /// </summary>
    internal static class ResourceStrings
    {
        public static string GetString(int id) => "[" + id + "]";
    }
}
