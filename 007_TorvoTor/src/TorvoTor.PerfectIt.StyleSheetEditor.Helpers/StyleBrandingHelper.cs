using LanguageExt;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Helpers
{
    /// <summary>
    /// The branding images of styles. A style definition here carries no image of its own, so a
    /// style is shown unbranded and without the "powered by" logo.
    /// </summary>
    public static class StyleBrandingHelper
    {
        /// <summary>The style's own branding image, if it has one.</summary>
        public static Option<PoweredByImage> GetBrandingImage(StyleDefinition style) => Option<PoweredByImage>.None;

        /// <summary>
        /// The "powered by" logo to show with the style: shown only for a branded style (its own
        /// or its parent's branding), never for a plain one.
        /// </summary>
        public static Option<PoweredByImage> GetPoweredByLogo(StyleDefinition style, Option<StyleDefinition> parentStyle, PoweredByImage logo) =>
            GetBrandingImage(style)
                .Match(_ => Option<PoweredByImage>.Some(logo),
                       () => parentStyle.Bind(GetBrandingImage).Map(_ => logo));
    }
}
