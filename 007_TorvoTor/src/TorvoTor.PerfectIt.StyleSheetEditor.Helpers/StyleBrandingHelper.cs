using System;
using LanguageExt;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Helpers
{
    /// <summary>
    /// The branding images of styles. A branded style holds its logo in its global setting
    /// <see cref="StyleGlobalSettingExtensions.PoweredByLogo"/>, as the base64 text of an image file.
    /// </summary>
    public static class StyleBrandingHelper
    {
        /// <summary>The style's own branding image, if it has one.</summary>
        public static Option<PoweredByImage> GetBrandingImage(StyleDefinition style) =>
            style.GlobalSettings.Get(StyleGlobalSettingExtensions.PoweredByLogo).Bind(FromBase64);

        private static Option<PoweredByImage> FromBase64(string text)
        {
            var bytes = Convert.FromBase64String(text);
            return bytes.Length == 0 ? Option<PoweredByImage>.None : PoweredByImage.New(bytes.ToSeq());
        }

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
