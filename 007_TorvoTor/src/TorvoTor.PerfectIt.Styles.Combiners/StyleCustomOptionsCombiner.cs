using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace TorvoTor.PerfectIt.Styles.Combiners
{
    /// <summary>
    /// Carries the source's custom options onto the target: an entry of the same key takes the source's
    /// value (keeping the target's unique id), and an entry only the source has is added.
    /// </summary>
    public static class StyleCustomOptionsCombiner
    {
        public static StyleDefinition Combine(StyleDefinition target, StyleDefinition source) =>
            target.With(Rules: source.Rules.Values.Aggregate(target.Rules, (set, from) =>
                set.Find(from.CheckId).Match(
                    into => set.AddOrUpdate(into.With(CustomOptions: Merge(into.CustomOptions, from.CustomOptions))),
                    () => set)));

        private static Lst<StyleCustomOption> Merge(Lst<StyleCustomOption> into, Lst<StyleCustomOption> from) =>
            from.Fold(into, (acc, f) => acc.Find(i => i.Key == f.Key).Match(
                i => acc.Map(x => ReferenceEquals(x, i) ? x.With(Value: f.Value, Instructions: f.Instructions, Annotations: f.Annotations) : x).Freeze(),
                () => acc.Add(f.With(UniqueId: 0))));
    }
}
