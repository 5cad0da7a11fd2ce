using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.Styles.DataTypes;

namespace TorvoTor.PerfectIt.Styles
{
    /// <summary>
    /// Reading a rule's choices as the entries a list of them shows.
    /// </summary>
    public static class StyleChoiceExtensions
    {
        /// <summary>
        /// One entry per group of choices, in the order the groups first appear: the choices of a
        /// named group (and the same never-find flag) join into one entry with their distinct
        /// search and replace texts; a choice with no group is an entry of its own.
        /// </summary>
        public static IEnumerable<StyleChoiceValues> FlattenValues(this Lst<StyleChoice> choices) =>
            choices.Select((c, i) => (c, key: (c.Group.Value.Length > 0 ? c.Group.Value : "\0" + i, c.NeverFind)))
                .GroupBy(x => x.key)
                .Select(g => new StyleChoiceValues(
                    g.Select(x => x.c.Find.Value).Distinct().Freeze(),
                    g.Select(x => x.c.Replace.Value).Distinct().Freeze(),
                    g.Key.NeverFind));
    }
}
