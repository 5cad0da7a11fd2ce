/*
 * Replaces the legacy heading switches in a style's global settings with one HeaderStyles value
 * that lists the headings whose switch reads true, in a fixed order, and then removes the
 * switches.
 */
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
    /// Earlier versions kept the heading styles as switches "Heading1" to "Heading4" and "Title";
    /// now the global setting HeaderStyles lists them. A style with neither gets the usual headings.
    /// </summary>
    public static class HeaderSettingsTransforms
    {
        public const string DefaultHeaderStyles = "Heading 1;Heading 2;Heading 3;Heading 4;Title";

        private static readonly (string Legacy, string Style)[] LegacyKeys =
            { ("Heading1", "Heading 1"), ("Heading2", "Heading 2"), ("Heading3", "Heading 3"), ("Heading4", "Heading 4"), ("Title", "Title") };

        public static Either<Failure, StyleDefinition> Transform(StyleDefinition style)
        {
            var settings = style.GlobalSettings;
            // A style that already has HeaderStyles is returned unchanged, including any legacy
            // switches it still has.
            if (settings.Get(StyleGlobalSettingExtensions.HeaderStyles).IsSome)
                return style;
            var legacy = LegacyKeys.Where(k => settings.Get(k.Legacy).IsSome).ToList();
            // For example, Heading1 true, Heading2 false and Title true give "Heading 1;Title";
            // switches that exist but are all false give an empty list, not the default.
            var headers = legacy.Count == 0
                ? DefaultHeaderStyles
                : string.Join(";", legacy.Where(k => settings.GetBool(k.Legacy)).Select(k => k.Style));
            // Every switch found is removed, whether it was true or false.
            settings = legacy.Aggregate(settings, (s, k) => s.Remove(k.Legacy));
            return style.With(GlobalSettings: settings.Set(StyleGlobalSettingExtensions.HeaderStyles, headers));
        }
    }
}
