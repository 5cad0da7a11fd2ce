using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.Styles.Database.PerfectIt5
{
    /// <summary>
    /// Where the style library is kept. Every change is recorded as an event; the library is the
    /// latest event of each style.
    /// </summary>
    public interface IStyleRepository
    {
        /// <summary>Every style in the library as its latest event left it.</summary>
        Either<Failure, Lst<StyleDefinition>> GetStyles();

        /// <summary>Records the style as the result of the named command.</summary>
        Either<Failure, Unit> Save(string command, StyleDefinition style);

        /// <summary>Records that the named command took the style out of the library.</summary>
        Either<Failure, Unit> Delete(string command, StyleId styleId);
    }
}
