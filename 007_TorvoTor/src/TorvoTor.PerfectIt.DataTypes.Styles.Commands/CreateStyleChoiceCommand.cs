using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace TorvoTor.PerfectIt.DataTypes.Styles.Commands
{
    /// <summary>
    /// Adds an always-prefer or never-find choice to a check; a choice for the same search text
    /// is replaced.
    /// </summary>
    public sealed class CreateStyleChoiceCommand : StyleRuleCommand
    {
        public CreateStyleChoiceCommand(StyleId styleId, CheckId checkId, StyleChoice choice) : base(styleId, checkId) => Choice = choice;

        public StyleChoice Choice { get; }

        protected override Either<Failure, StyleRules> Change(StyleDefinition style, StyleRules rules)
        {
            if (string.IsNullOrEmpty(Choice.Find.Value))
                return Failure.New("There is no text to add to the style.", FailureType.UserError);
            var kept = rules.Choices.Filter(c => c.Find != Choice.Find);
            return rules.With(Choices: kept.Add(Choice.With(UniqueId: style.NextUniqueId())));
        }
    }
}
