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
    /// Gives every entry of a style whose unique id is 0 (not yet given one) the next free id.
    /// </summary>
    public static class ZeroUniqueIdTransform
    {
        public static Either<Failure, StyleDefinition> Transform(StyleDefinition style)
        {
            var next = style.NextUniqueId();
            int Fresh(int id) => id != 0 ? id : next++;
            return UniqueIdRewriter.Rewrite(style, Fresh);
        }
    }
}
