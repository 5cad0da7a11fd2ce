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
    /// Drops fine tunings that have no value (earlier versions wrote them empty), so that the check
    /// uses its own default for them.
    /// </summary>
    public static class FineTuningMissingValueTransforms
    {
        public static Either<Failure, StyleDefinition> Transform(StyleDefinition style) =>
            style.With(Rules: style.Rules.Values.Aggregate(style.Rules, (set, rules) =>
                rules.FineTuning.Exists(f => string.IsNullOrWhiteSpace(f.Value))
                    ? set.AddOrUpdate(rules.With(FineTuning: rules.FineTuning.Filter(f => !string.IsNullOrWhiteSpace(f.Value)).Freeze()))
                    : set));
    }
}
