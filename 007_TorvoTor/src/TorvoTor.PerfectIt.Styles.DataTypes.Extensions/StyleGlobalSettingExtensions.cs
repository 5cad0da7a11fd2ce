/*
 * Names the keys of a style's global settings and gives a typed reader for each one, passing the
 * key to the settings' own GetBool or Get. It also lists the branding keys that the global
 * settings combiner leaves out, and tests a style's licence locks against a set of unlocks.
 */
using TorvoTor.Licensing.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.Styles.DataTypes.Extensions
{
    /// <summary>
    /// Reads the named global settings of a style.
    /// </summary>
    public static class StyleGlobalSettingExtensions
    {
        /// <summary>
        /// The string, not the constant's name, is the key looked up in the settings, so the text
        /// must match the stored key exactly. For example, IgnoreDoNotCheckSpelling reads the key
        /// IgnoreSectionsWithDoNotCheckSpelling.
        /// </summary>
        public const string IgnoreFootnotes = "IgnoreFootnotes";
        public const string IgnoreReferences = "IgnoreReferences";
        public const string IgnoreItalics = "IgnoreItalics";
        public const string IgnoreDoNotCheckSpelling = "IgnoreSectionsWithDoNotCheckSpelling";
        public const string StyleToIgnore = "StyleToIgnore";
        public const string IgnoreQuotesOff = "IgnoreQuotesOff";
        public const string IgnoreStraightSingle = "IgnoreStraightSingle";
        public const string IgnoreStraightDouble = "IgnoreStraightDouble";
        public const string IgnoreSmartSingle = "IgnoreSmartSingle";
        public const string IgnoreSmartDouble = "IgnoreSmartDouble";
        public const string IgnoreGuillemet = "IgnoreGuillemet";
        public const string HeaderStyles = "HeaderStyles";
        /// <summary>
        /// PoweredByLogo and BrandingName make up BrandingKeys. StyleGlobalSettingsCombiner
        /// compares against BrandingKeys ignoring case, so a source's setting under either name
        /// never overwrites the target's.
        /// </summary>
        public const string PoweredByLogo = "PoweredByLogo";
        public const string BrandingName = "BrandingName";

        /// <summary>The settings that brand a style (the logo and name shown with it).</summary>
        public static readonly string[] BrandingKeys = { PoweredByLogo, BrandingName };

        public static bool GetIgnoreFootnotes(this StyleGlobalSettings s) => s.GetBool(IgnoreFootnotes);
        public static bool GetIgnoreReferences(this StyleGlobalSettings s) => s.GetBool(IgnoreReferences);
        public static bool GetIgnoreItalics(this StyleGlobalSettings s) => s.GetBool(IgnoreItalics);
        public static bool GetIgnoreSectionsWithDoNotCheckSpelling(this StyleGlobalSettings s) => s.GetBool(IgnoreDoNotCheckSpelling);
        /// <summary>
        /// Get gives an option, so a style without this setting yields the empty string rather than
        /// null.
        /// </summary>
        public static string GetStyleToIgnore(this StyleGlobalSettings s) => s.Get(StyleToIgnore).IfNone(string.Empty);

        /// <summary>True when the style turns the quote checks off altogether.</summary>
        public static bool GetIgnoreQuotesOff(this StyleGlobalSettings s) => s.GetBool(IgnoreQuotesOff);
        /// <summary>
        /// Each of the five quote settings has its own key and is read separately from
        /// IgnoreQuotesOff.
        /// </summary>
        public static bool GetIgnoreStraightSingle(this StyleGlobalSettings s) => s.GetBool(IgnoreStraightSingle);
        public static bool GetIgnoreStraightDouble(this StyleGlobalSettings s) => s.GetBool(IgnoreStraightDouble);
        public static bool GetIgnoreSmartSingle(this StyleGlobalSettings s) => s.GetBool(IgnoreSmartSingle);
        public static bool GetIgnoreSmartDouble(this StyleGlobalSettings s) => s.GetBool(IgnoreSmartDouble);
        public static bool GetIgnoreGuillemet(this StyleGlobalSettings s) => s.GetBool(IgnoreGuillemet);

        /// <summary>
        /// True when the licence's unlocks cover every lock the style needs (a style with no locks
        /// is always unlocked).
        /// </summary>
        public static bool IsUnlocked(this StyleGlobalSettings s, StyleLocks unlocks) => (s.Locks & ~unlocks) == StyleLocks.None;
    }
}
