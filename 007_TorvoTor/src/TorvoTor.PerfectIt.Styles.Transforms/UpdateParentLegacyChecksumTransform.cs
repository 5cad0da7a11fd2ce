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
    /// A style of an earlier version names the built-in style it was made from by that style's legacy
    /// checksum: makes the built-in style with that checksum its parent. A checksum no built-in style
    /// has leaves the style as it is.
    /// </summary>
    public static class UpdateParentLegacyChecksumTransform
    {
        public static Either<Failure, StyleDefinition> Transform(StyleDefinition style) =>
            style.ParentId.IsSome || string.IsNullOrEmpty(style.LegacyChecksum)
                ? style
                : StyleChecksumHelpers.BuiltInStyles.Find(style.LegacyChecksum.ToUpperInvariant())
                    .Match(parent => style.With(ParentId: Some(parent)), () => style);
    }
}
