/*
 * Base for commands that change one check's rules within a style; each subclass supplies only
 * Change.
 */
using System;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace TorvoTor.PerfectIt.DataTypes.Styles.Commands
{
    /// <summary>
    /// A command that changes the rules of one check of an editable style.
    /// </summary>
    public abstract class StyleRuleCommand : StyleCommand
    {
        protected StyleRuleCommand(StyleId styleId, CheckId checkId) : base(styleId) => CheckId = checkId;

        public CheckId CheckId { get; }

        /// <summary>
        /// Apply finds the style and refuses read-only and built-in styles with a user error that
        /// suggests customising a copy. Otherwise it passes the check's current rules to Change and
        /// writes the result back with AddOrUpdate, so only that check's rules are replaced. A
        /// failure from Change is returned as it is and the style is left unaltered.
        /// </summary>
        public override Either<Failure, StyleDefinition> Apply(Func<StyleId, Option<StyleDefinition>> lookup) =>
            Existing(lookup, StyleId).Bind(style => style.IsReadOnly || style.IsBuiltIn
                ? Failure.New($"The style '{StyleId.Name}' is read-only; customise a copy of it instead.", FailureType.UserError)
                : Change(style, style.RulesFor(CheckId)).Map(rules => style.With(Rules: style.Rules.AddOrUpdate(rules))));

        /// <summary>The check's rules after the change.</summary>
        protected abstract Either<Failure, StyleRules> Change(StyleDefinition style, StyleRules rules);
    }
}
