using TorvoTor.PerfectIt.Core.DataTypes.Checks;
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
    /// Earlier versions switched a check's consistency test with an option of key "Consistency"
    /// (On/Off); now the check's results inclusion says it: Off becomes Never and On Include, and the
    /// option goes.
    /// </summary>
    public static class UpdateOldCheckConsistencyToNewTransform
    {
        public const string ConsistencyKey = "Consistency";

        public static Either<Failure, StyleDefinition> Transform(StyleDefinition style) =>
            style.With(Rules: style.Rules.Values.Aggregate(style.Rules, (set, rules) =>
                rules.Options.Find(o => o.Key == ConsistencyKey).Match(
                    option => set.AddOrUpdate(rules.With(
                        Options: rules.Options.Filter(o => o.Key != ConsistencyKey).Freeze(),
                        Inclusion: option.Value.Trim().ToLowerInvariant() == "off" ? CheckResultsInclusion.Never : CheckResultsInclusion.Include)),
                    () => set)));
    }
}
