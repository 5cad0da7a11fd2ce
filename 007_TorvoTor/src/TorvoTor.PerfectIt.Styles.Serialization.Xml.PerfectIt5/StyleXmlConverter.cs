/*
 * Maps a StyleDefinition to and from one XML element. The element carries the style's identity and
 * flags as attributes, its settings as Global children, and one Check child per rule with that
 * rule's options, custom options, fine tuning and choices. Reading is lenient: through Attr, Int
 * and Bool, missing or unparsable attributes fall back to an empty string, zero or false. Only the
 * element name is checked, not the version.
 */
using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using LanguageExt;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt5
{
    /// <summary>
    /// Writes a style as a &lt;Style&gt; element and reads it back. This is the form of style
    /// files of the current version and of the styles kept in the style database.
    /// </summary>
    public static class StyleXmlConverter
    {
        public const string RootName = "Style";

        public const int FormatVersion = 5;

        /// <summary>
        /// LINQ to XML flattens the nested sequences and skips the empty array, so the parent
        /// attributes appear only when ParentId has a value. Booleans are written as lowercase true
        /// or false and the inclusion as its enum name, which is what Bool and Enum.TryParse accept
        /// when reading back.
        /// </summary>
        public static XElement ToXml(StyleDefinition style) =>
            new XElement(RootName,
                new XAttribute("version", FormatVersion),
                new XAttribute("name", style.Id.Name),
                new XAttribute("edition", style.Id.Edition),
                style.ParentId.Match(p => new object[] { new XAttribute("parent", p.Name), new XAttribute("parentEdition", p.Edition) }, () => new object[0]),
                new XAttribute("builtIn", style.IsBuiltIn),
                new XAttribute("readOnly", style.IsReadOnly),
                new XAttribute("legacyChecksum", style.LegacyChecksum),
                new XAttribute("locks", (int)style.GlobalSettings.Locks),
                style.GlobalSettings.Values.Map(kv => new XElement("Global", new XAttribute("key", kv.Key), new XAttribute("value", kv.Value))),
                style.Rules.Values.Select(r => new XElement("Check",
                    new XAttribute("id", r.CheckId.Value),
                    new XAttribute("inclusion", r.Inclusion),
                    new XAttribute("instructions", r.Instructions.Value),
                    r.Options.Map(o => Entry("Option", o.Key, o.Value, o.Instructions, o.Annotations, o.UniqueId)),
                    r.CustomOptions.Map(o => Entry("CustomOption", o.Key, o.Value, o.Instructions, o.Annotations, o.UniqueId)),
                    r.FineTuning.Map(o => Entry("FineTuning", o.Key, o.Value, o.Instructions, o.Annotations, o.UniqueId)),
                    r.Choices.Map(c => new XElement("Choice",
                        new XAttribute("group", c.Group.Value),
                        new XAttribute("find", c.Find.Value),
                        new XAttribute("replace", c.Replace.Value),
                        new XAttribute("instructions", c.Instructions.Value),
                        new XAttribute("matchCase", c.MatchCase),
                        new XAttribute("matchWildcards", c.MatchWildcards),
                        new XAttribute("neverFind", c.NeverFind),
                        new XAttribute("annotations", c.Annotations.Value),
                        new XAttribute("uid", c.UniqueId))))));

        public static string ToXmlText(StyleDefinition style) => ToXml(style).ToString(SaveOptions.DisableFormatting);

        public static StyleDefinition FromXml(XElement e)
        {
            if (e.Name.LocalName != RootName)
                throw new FormatException($"Expected a <{RootName}> element, found <{e.Name.LocalName}>.");

            // An absent or empty parent attribute gives no parent. A parent with a missing
            // parentEdition gets edition 0, which StyleService.GetStyle reads as the latest
            // edition of that name.
            var parent = Attr(e, "parent");
            // An unreadable locks value becomes 0 before the cast to StyleLocks.
            var globals = StyleGlobalSettings.New(
                e.Elements("Global").Select(g => (Attr(g, "key"), Attr(g, "value"))),
                (StyleLocks)Int(e, "locks"));
            // Unlike Option and CustomOption, a fine-tuning value is read without the empty-string
            // fallback. So a null value, which Entry leaves out, comes back as null here, while
            // the others come back empty. A missing or unknown inclusion name becomes Include.
            var rules = StyleRuleSet.New(e.Elements("Check").Select(c => new StyleRules(
                CheckId.New(Attr(c, "id")),
                c.Elements("Option").Select(o => new StyleOption(Attr(o, "key"), Attr(o, "value"), StyleInstructions.New(Attr(o, "instructions")), StyleAnnotations.New(Attr(o, "annotations")), Int(o, "uid"))).Freeze(),
                c.Elements("CustomOption").Select(o => new StyleCustomOption(Attr(o, "key"), Attr(o, "value"), StyleInstructions.New(Attr(o, "instructions")), StyleAnnotations.New(Attr(o, "annotations")), Int(o, "uid"))).Freeze(),
                c.Elements("Choice").Select(o => new StyleChoice(StyleChoiceGroup.New(Attr(o, "group")), SearchTerm.New(Attr(o, "find")), ReplaceTerm.New(Attr(o, "replace")),
                    StyleInstructions.New(Attr(o, "instructions")), Bool(o, "matchCase"), Bool(o, "matchWildcards"), Bool(o, "neverFind"), StyleAnnotations.New(Attr(o, "annotations")), Int(o, "uid"))).Freeze(),
                c.Elements("FineTuning").Select(o => new StyleFineTuning(Attr(o, "key"), (string)o.Attribute("value"), StyleInstructions.New(Attr(o, "instructions")), StyleAnnotations.New(Attr(o, "annotations")), Int(o, "uid"))).Freeze(),
                Enum.TryParse<CheckResultsInclusion>(Attr(c, "inclusion"), out var inc) ? inc : CheckResultsInclusion.Include,
                StyleInstructions.New(Attr(c, "instructions")))));

            return new StyleDefinition(
                StyleId.New(Attr(e, "name"), Int(e, "edition")),
                string.IsNullOrEmpty(parent) ? None : Some(StyleId.New(parent, Int(e, "parentEdition"))),
                Bool(e, "builtIn"),
                Bool(e, "readOnly"),
                Attr(e, "legacyChecksum"),
                globals,
                rules);
        }

        public static StyleDefinition FromXmlText(string text) => FromXml(XElement.Parse(text));

        /// <summary>
        /// When the value is null the attribute is left out, because XElement ignores null content.
        /// </summary>
        private static XElement Entry(string name, StyleKey key, string value, StyleInstructions instructions, StyleAnnotations annotations, int uid) =>
            new XElement(name,
                new XAttribute("key", key.Value),
                value == null ? null : new XAttribute("value", value),
                new XAttribute("instructions", instructions.Value),
                new XAttribute("annotations", annotations.Value),
                new XAttribute("uid", uid));

        private static string Attr(XElement e, string name) => (string)e.Attribute(name) ?? string.Empty;

        /// <summary>
        /// Parses with invariant culture, allowing surrounding white space and a leading sign. For
        /// example, " 12" gives 12, while "abc", an empty string or "3000000000" (beyond int range)
        /// gives 0.
        /// </summary>
        private static int Int(XElement e, string name) =>
            int.TryParse(Attr(e, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : 0;

        /// <summary>
        /// bool.TryParse ignores case, so "True" and "true" both give true. Anything else,
        /// including a missing attribute, gives false.
        /// </summary>
        private static bool Bool(XElement e, string name) => bool.TryParse(Attr(e, name), out var b) && b;
    }
}
