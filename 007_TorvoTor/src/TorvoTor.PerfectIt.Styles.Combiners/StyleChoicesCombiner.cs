using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace TorvoTor.PerfectIt.Styles.Combiners
{
    /// <summary>
    /// Carries the source's choices (always prefer / never find) onto the target's checks: a choice
    /// whose search text the target's check lacks is added.
    /// </summary>
    public static class StyleChoicesCombiner
    {
        public static StyleDefinition Combine(StyleDefinition target, StyleDefinition source) =>
            target.With(Rules: source.Rules.Values.Aggregate(target.Rules, (set, from) =>
                set.Find(from.CheckId).Match(
                    into => set.AddOrUpdate(into.With(Choices: from.Choices
                        .Filter(c => !into.Choices.Exists(i => i.Find == c.Find))
                        .Fold(into.Choices, (acc, c) => acc.Add(c.With(UniqueId: 0))))),
                    () => set)));
    }
}
