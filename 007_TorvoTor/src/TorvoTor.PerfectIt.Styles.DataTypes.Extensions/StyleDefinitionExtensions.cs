using System.Linq;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;

namespace TorvoTor.PerfectIt.Styles.DataTypes.Extensions
{
    /// <summary>
    /// Extensions on a whole style.
    /// </summary>
    public static class StyleDefinitionExtensions
    {
        /// <summary>
        /// Adds the terms each check must never find (its "except" terms) to the check's
        /// instructions, so that the instructions the user reads name them.
        /// </summary>
        public static StyleDefinition MergeExceptTermsToStyleInstructions(this StyleDefinition style)
        {
            var rules = style.Rules.Values.Aggregate(style.Rules, (set, r) =>
            {
                var except = r.Choices.Filter(c => c.NeverFind).Map(c => c.Find.Value).Where(v => v.Length > 0).ToList();
                if (except.Count == 0)
                    return set;
                var text = "Except: " + string.Join("; ", except);
                var merged = string.IsNullOrEmpty(r.Instructions.Value) ? text : r.Instructions.Value + " " + text;
                return set.AddOrUpdate(r.With(Instructions: StyleInstructions.New(merged)));
            });
            return style.With(Rules: rules);
        }
    }
}
