using System.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.Styles.Transforms;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Helpers
{
    /// <summary>
    /// Readies a style for the style sheet editor, which finds each entry by its unique id: entries
    /// not yet given an id get one (<see cref="ZeroUniqueIdTransform"/>) and the style is saved.
    /// </summary>
    public static class ZeroUniqueIdTransformUIRunner
    {
        /// <summary>
        /// The style with every entry identified, saved in the library when an id was given; the
        /// style as it is when none was needed. <paramref name="featuresService"/> names the edition
        /// the editor runs in; the transform does not depend on it.
        /// </summary>
        public static Validation<Failure, StyleDefinition> RunTransform(IStyleService styleService, IFeaturesService featuresService, StyleDefinition style)
        {
            if (!style.AllUniqueIds().Contains(0))
                return Prelude.Success<Failure, StyleDefinition>(style);

            return ZeroUniqueIdTransform.Transform(style)
                .Bind(transformed => styleService.ProcessCommand(styleService.NewReplaceStyleCommand(transformed)))
                .ToValidation();
        }
    }
}
