using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace TorvoTor.PerfectIt.Styles.Combiners
{
    /// <summary>
    /// The branding (logo and name shown with the style) stays the target's: puts back the target's
    /// branding settings over whatever the combiners before it carried across.
    /// </summary>
    public static class StyleBrandingCombiner
    {
        private static readonly string[] BrandingKeys = { StyleGlobalSettingExtensions.PoweredByLogo, StyleGlobalSettingExtensions.BrandingName };

        public static StyleDefinition Combine(StyleDefinition target, StyleDefinition source) =>
            target.With(GlobalSettings: BrandingKeys.Aggregate(target.GlobalSettings, (g, key) =>
                target.GlobalSettings.Get(key).Match(v => g.Set(key, v), () => g.Remove(key))));
    }
}
