/*
 * An immutable set of one check's style rules. Changes go through With, which returns a new
 * instance, copies every field that is not passed and always carries over the CheckId.
 */
using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.Styles.DataTypes
{
    /// <summary>
    /// What a style says about one check: its options, custom options, choices (always prefer /
    /// never find), fine tunings, and whether the check's results are included.
    /// </summary>
    public sealed class StyleRules
    {
        public StyleRules(CheckId checkId, Lst<StyleOption> options = default, Lst<StyleCustomOption> customOptions = default,
            Lst<StyleChoice> choices = default, Lst<StyleFineTuning> fineTunings = default,
            CheckResultsInclusion inclusion = CheckResultsInclusion.Include, StyleInstructions instructions = null)
        {
            CheckId = checkId;
            Options = options;
            CustomOptions = customOptions;
            Choices = choices;
            FineTuning = fineTunings;
            Inclusion = inclusion;
            // A null argument becomes StyleInstructions.Empty, so Instructions is never null.
            Instructions = instructions ?? StyleInstructions.Empty;
        }

        public CheckId CheckId { get; }

        public Lst<StyleOption> Options { get; }

        public Lst<StyleCustomOption> CustomOptions { get; }

        public Lst<StyleChoice> Choices { get; }

        public Lst<StyleFineTuning> FineTuning { get; }

        public CheckResultsInclusion Inclusion { get; }

        /// <summary>Instructions shown for the check as a whole.</summary>
        public StyleInstructions Instructions { get; }

        /// <summary>
        /// Each parameter is nullable only to mean "not given": null keeps the current value. For
        /// example, rules.With(Inclusion: x) keeps all four lists and the instructions.
        /// Instructions can be replaced but not set to null; pass StyleInstructions.Empty instead.
        /// The parameters are capitalised like the properties, so the fallbacks must use this.
        /// </summary>
        public StyleRules With(Lst<StyleOption>? Options = null, Lst<StyleCustomOption>? CustomOptions = null,
            Lst<StyleChoice>? Choices = null, Lst<StyleFineTuning>? FineTuning = null,
            CheckResultsInclusion? Inclusion = null, StyleInstructions Instructions = null) =>
            new StyleRules(CheckId, Options ?? this.Options, CustomOptions ?? this.CustomOptions, Choices ?? this.Choices,
                FineTuning ?? this.FineTuning, Inclusion ?? this.Inclusion, Instructions ?? this.Instructions);
    }
}
