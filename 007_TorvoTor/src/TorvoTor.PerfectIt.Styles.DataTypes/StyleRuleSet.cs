using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Styles.DataTypes
{
    /// <summary>
    /// The rules of a style, one <see cref="StyleRules"/> per check, looked up by check id. Like a
    /// map, it enumerates (check id, rules) pairs; <see cref="Values"/> gives the rules alone.
    /// </summary>
    public sealed class StyleRuleSet : IEnumerable<(CheckId Key, StyleRules Value)>
    {
        private readonly Map<string, StyleRules> rules;

        private StyleRuleSet(Map<string, StyleRules> rules) => this.rules = rules;

        public static StyleRuleSet Empty { get; } = new StyleRuleSet(Map<string, StyleRules>.Empty);

        public static StyleRuleSet New(IEnumerable<StyleRules> rules) =>
            new StyleRuleSet(rules.Aggregate(Map<string, StyleRules>.Empty, (m, r) => m.AddOrUpdate(r.CheckId.Value, r)));

        /// <summary>The rules for the check, if the style has any.</summary>
        public Option<StyleRules> Find(CheckId checkId) => rules.Find(checkId.Value);

        /// <summary>The rules for the check; throws when the style has none.</summary>
        public StyleRules this[CheckId checkId] => rules[checkId.Value];

        /// <summary>A copy with the rules of <paramref name="rule"/>'s check added or replaced.</summary>
        public StyleRuleSet AddOrUpdate(StyleRules rule) => new StyleRuleSet(rules.AddOrUpdate(rule.CheckId.Value, rule));

        /// <summary>The rules of every check.</summary>
        public IEnumerable<StyleRules> Values => rules.Values;

        public IEnumerator<(CheckId Key, StyleRules Value)> GetEnumerator() => rules.Values.Select(r => (r.CheckId, r)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
