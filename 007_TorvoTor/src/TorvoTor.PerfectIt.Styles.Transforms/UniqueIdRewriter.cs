/*
 * Gives every entry of every rule in a style a new unique id from a caller's function.
 */
using System;
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.Styles.Transforms
{
    /// <summary>Rewrites the unique id of every entry of a style, in rule order.</summary>
    internal static class UniqueIdRewriter
    {
        /// <summary>
        /// newId is called once per entry, rule by rule, in this order: options, custom options,
        /// choices, fine tuning. A counting function therefore numbers the entries in that order.
        /// </summary>
        public static StyleDefinition Rewrite(StyleDefinition style, Func<int, int> newId) =>
            style.With(Rules: style.Rules.Values.Aggregate(style.Rules, (set, r) => set.AddOrUpdate(r.With(
                Options: r.Options.Map(o => o.With(UniqueId: newId(o.UniqueId))).Freeze(),
                CustomOptions: r.CustomOptions.Map(o => o.With(UniqueId: newId(o.UniqueId))).Freeze(),
                Choices: r.Choices.Map(o => o.With(UniqueId: newId(o.UniqueId))).Freeze(),
                FineTuning: r.FineTuning.Map(o => o.With(UniqueId: newId(o.UniqueId))).Freeze()))));
    }
}
