using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace TorvoTor.PerfectIt.Styles.Combiners
{
    /// <summary>
    /// A branded target keeps its branding; an unbranded one takes the source's branding
    /// settings (logo and name shown with the style).
    /// </summary>
    public static class StyleBrandingCombiner
    {
        public static StyleDefinition Combine(StyleDefinition target, StyleDefinition source) =>
            target.With(GlobalSettings: StyleGlobalSettingExtensions.BrandingKeys.Aggregate(target.GlobalSettings, (g, key) =>
                target.GlobalSettings.Get(key).IsSome ? g : source.GlobalSettings.Get(key).Match(v => g.Set(key, v), () => g)));
    }
}
