using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace TorvoTor.PerfectIt.Styles.Combiners
{
    /// <summary>
    /// Carries the checks only the source has rules for (its custom checks) onto the target, whole.
    /// </summary>
    public static class StyleCustomChecksCombiner
    {
        public static StyleDefinition Combine(StyleDefinition target, StyleDefinition source) =>
            target.With(Rules: source.Rules.Values
                .Where(r => target.Rules.Find(r.CheckId).IsNone)
                .Aggregate(target.Rules, (set, r) => set.AddOrUpdate(r)));
    }
}
