/*
 * Converts legacy XML style files to and from Style objects, and Style objects into this version's
 * StyleDefinition. Read checks the root element and maps each Style element through FromXml. ToXml
 * writes the same element and attribute shape, so FromXml reads back what it writes. Missing name,
 * checksum and code attributes read as null, while missing keys, values, find and replace read as
 * empty strings.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles.Legacy
{
    /// <summary>
    /// Style files of versions 2 (.pfl) and 3 (.pft): XML with root &lt;PerfectItStyles&gt;
    /// holding &lt;Style name checksum&gt; elements, each with &lt;Setting key value&gt; (global)
    /// and &lt;Check code&gt; elements holding &lt;Setting key value&gt; and
    /// &lt;Term find replace neverFind&gt;.
    /// </summary>
    public static class LegacyStyleXml
    {
        public const string RootName = "PerfectItStyles";

        public static Either<Failure, Lst<Style>> Read(string path)
        {
            try
            {
                var root = XDocument.Load(path).Root;
                // Only the root's local name is compared.
                if (root == null || root.Name.LocalName != RootName)
                    return Failure.New($"'{path}' is not a legacy style file.", FailureType.UserError);
                // Elements without a namespace match only Style children that have no namespace.
                return root.Elements("Style").Select(FromXml).Freeze();
            }
            catch (Exception ex)
            {
                // A missing file, malformed XML or any other exception becomes a failure built
                // from the exception.
                return Failure.New(ex);
            }
        }

        public static Style FromXml(XElement e) =>
            new Style(
                (string)e.Attribute("name"),
                (string)e.Attribute("checksum"),
                Settings(e),
                e.Elements("Check").Select(c => new LegacyCheck(
                    (string)c.Attribute("code"),
                    Settings(c),
                    c.Elements("Term").Select(t => ((string)t.Attribute("find") ?? string.Empty, (string)t.Attribute("replace") ?? string.Empty,
                        (string)t.Attribute("neverFind") == "1")).Freeze())).Freeze());

        /// <summary>
        /// XAttribute does not accept a null value, so name, checksum, code, find and replace must
        /// be non-null; null setting values are written as empty. NeverFind is written as "1" or
        /// "0", the form FromXml reads.
        /// </summary>
        public static XElement ToXml(Style style) =>
            new XElement("Style",
                new XAttribute("name", style.Name),
                new XAttribute("checksum", style.Checksum),
                style.Settings.Map(s => new XElement("Setting", new XAttribute("key", s.Key), new XAttribute("value", s.Value ?? string.Empty))),
                style.Checks.Map(c => new XElement("Check", new XAttribute("code", c.Code),
                    c.Settings.Map(s => new XElement("Setting", new XAttribute("key", s.Key), new XAttribute("value", s.Value ?? string.Empty))),
                    c.Terms.Map(t => new XElement("Term", new XAttribute("find", t.Find), new XAttribute("replace", t.Replace), new XAttribute("neverFind", t.NeverFind ? "1" : "0"))))));

        /// <summary>
        /// The legacy style as a style of this version: a custom style (made from the built-in
        /// style of its checksum); checks whose code is not a number are left out.
        /// </summary>
        public static StyleDefinition ToStyleDefinition(Style style) =>
            new StyleDefinition(
                StyleId.New(style.Name),
                None,
                false,
                false,
                style.Checksum,
                StyleGlobalSettings.New(style.Settings.Map(s => (s.Key, s.Value))),
                StyleRuleSet.New(style.Checks
                    .Where(c => int.TryParse(c.Code, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) && n > 0)
                    .Select(c => new StyleRules(
                        CheckId.New(c.Code),
                        options: c.Settings.Map(s => new StyleOption(s.Key, s.Value)).Freeze(),
                        choices: c.Terms.Map(t => new StyleChoice(StyleChoiceGroup.Empty, SearchTerm.New(t.Find), ReplaceTerm.New(t.Replace),
                            StyleInstructions.Empty, false, false, t.NeverFind, StyleAnnotations.Empty)).Freeze()))));

        /// <summary>
        /// Only direct Setting children are read, so a check's settings never appear among its
        /// style's global settings.
        /// </summary>
        private static Lst<(string Key, string Value)> Settings(XElement e) =>
            e.Elements("Setting").Select(s => ((string)s.Attribute("key") ?? string.Empty, (string)s.Attribute("value") ?? string.Empty)).Freeze();
    }
}
