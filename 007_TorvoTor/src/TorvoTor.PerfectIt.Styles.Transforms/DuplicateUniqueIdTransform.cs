using System.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Helpers;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles.Transforms
{
    /// <summary>
    /// Gives the second and later entries of a style that share a unique id new ids, so that every id names one entry.
    /// </summary>
    public static class DuplicateUniqueIdTransform
    {
        public static Either<Failure, StyleDefinition> Transform(StyleDefinition style)
        {
            var next = style.NextUniqueId();
            var seen = new System.Collections.Generic.HashSet<int>();
            int Unique(int id) => id == 0 || seen.Add(id) ? id : next++;
            return UniqueIdRewriter.Rewrite(style, Unique);
        }
    }
}
