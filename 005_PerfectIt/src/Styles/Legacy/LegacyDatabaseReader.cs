using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Styles.Legacy;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

namespace PerfectIt.Styles.Legacy
{
    /// <summary>
    /// Reads the style library of versions 2 and 3 (PerfectIt.pfl / PerfectIt.pft) for the upgraders.
    /// </summary>
    public static class LegacyDatabaseReader
    {
        public static Either<Failure, Lst<Style>> Read(string dbPath) => LegacyStyleXml.Read(dbPath);
    }
}
