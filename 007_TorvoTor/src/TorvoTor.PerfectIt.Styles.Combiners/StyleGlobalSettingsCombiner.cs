using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace TorvoTor.PerfectIt.Styles.Combiners
{
    /// <summary>
    /// Carries the source's global settings onto the target, except the branding (see
    /// <see cref="StyleBrandingCombiner"/>); the target keeps its licence locks.
    /// </summary>
    public static class StyleGlobalSettingsCombiner
    {
        public static StyleDefinition Combine(StyleDefinition target, StyleDefinition source) =>
            target.With(GlobalSettings: source.GlobalSettings.Values.Filter(kv => !StyleGlobalSettingExtensions.BrandingKeys.Contains(kv.Key, System.StringComparer.OrdinalIgnoreCase)).Fold(target.GlobalSettings, (g, kv) => g.Set(kv.Key, kv.Value)));
    }
}
