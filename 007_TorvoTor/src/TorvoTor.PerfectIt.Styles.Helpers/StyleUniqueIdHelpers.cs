using System.Linq;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;

namespace TorvoTor.PerfectIt.Styles.Helpers
{
    /// <summary>
    /// The unique ids of the entries of a style (options, custom options, choices, fine tunings)
    /// and the rules of one check.
    /// </summary>
    public static class StyleUniqueIdHelpers
    {
        /// <summary>Every unique id in the style, in rule order (0 for entries not yet given one).</summary>
        public static int[] AllUniqueIds(this StyleDefinition style) =>
            style.Rules.Values.SelectMany(r => r.Options.Map(o => o.UniqueId)
                    .Concat(r.CustomOptions.Map(o => o.UniqueId))
                    .Concat(r.Choices.Map(o => o.UniqueId))
                    .Concat(r.FineTuning.Map(o => o.UniqueId)))
                .ToArray();

        /// <summary>The next free unique id of the style.</summary>
        public static int NextUniqueId(this StyleDefinition style)
        {
            var ids = style.AllUniqueIds();
            return (ids.Length == 0 ? 0 : ids.Max()) + 1;
        }

        /// <summary>The style's rules for the check, or empty rules when it has none.</summary>
        public static StyleRules RulesFor(this StyleDefinition style, CheckId checkId) =>
            style.Rules.Find(checkId).IfNone(() => new StyleRules(checkId));
    }
}
