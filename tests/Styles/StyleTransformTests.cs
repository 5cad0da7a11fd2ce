/*
 * Runs each import transform on hand-built styles and checks the repaired result, then folds all
 * the configured combiners to carry a custom style onto a new base. Every transform returns
 * Either, and Right throws on Left, so a failed transform fails the test with its message.
 */
using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.Combiners;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.Styles.Transforms;
using Xunit;
using static LanguageExt.Prelude;
using static Tests.Styles.StyleTestFolder;

namespace Tests.Styles
{
    /// <summary>The import transforms and the combiners, each rule that changes a style.</summary>
    public class StyleTransformTests
    {
        private static StyleDefinition Right(Either<TorvoTor.DataTypes.Failure, StyleDefinition> e) => e.IfLeft(f => throw new System.Exception(f.Message));

        [Fact]
        public void TransformsRepairImportedStyles()
        {
            var style = Style("Imported",
                Rules(2, options: List(new StyleOption("1", "a", uniqueId: 0), new StyleOption("Consistency", "Off", uniqueId: 3)),
                    choices: List(Choice("x", "y", 3), Choice("z", "", 0)),
                    fineTunings: List(new StyleFineTuning("Max", ""), new StyleFineTuning("Min", "2", uniqueId: 7))));

            var zeroed = Right(ZeroUniqueIdTransform.Transform(style));
            // Unique ids run over options, then choices, then fine tunings: 0, 3, 3, 0, 0 (Max
            // takes the default) and 7. Each zero gets the next id after the maximum of 7, giving
            // 8, 9 and 10, while non-zero ids stay as they are.
            Assert.Equal(new[] { 8, 3, 3, 9, 10, 7 }, zeroed.AllUniqueIds());

            var unique = Right(DuplicateUniqueIdTransform.Transform(zeroed));
            // The second 3, on choice x, is the repeated one and gets 11, one above the current
            // maximum of 10; the first 3 keeps its id.
            Assert.Equal(new[] { 8, 3, 11, 9, 10, 7 }, unique.AllUniqueIds());

            var consistent = Right(UpdateOldCheckConsistencyToNewTransform.Transform(style));
            // The Consistency option set to Off is removed and becomes the rule's Never inclusion.
            Assert.Equal(CheckResultsInclusion.Never, consistent.Rules[CheckId.New(2)].Inclusion);
            Assert.DoesNotContain(consistent.Rules[CheckId.New(2)].Options, o => o.Key == "Consistency");

            var tuned = Right(FineTuningMissingValueTransforms.Transform(style));
            // Max, whose value is empty, is dropped; Min, which has the value "2", stays.
            Assert.Equal(new[] { "Min" }, tuned.Rules[CheckId.New(2)].FineTuning.Map(f => f.Key.Value).ToArray());

            // The lower-case checksum still resolves to UK English edition 1, while "NONE" leaves
            // no parent.
            var parented = Right(UpdateParentLegacyChecksumTransform.Transform(style.With(LegacyChecksum: "ukenglish")));
            Assert.Equal(StyleId.New("UK English", 1), parented.ParentId.IfNone(StyleId.Empty));
            Assert.True(Right(UpdateParentLegacyChecksumTransform.Transform(style.With(LegacyChecksum: "NONE"))).ParentId.IsNone);

            var legacyHeaders = style.With(GlobalSettings: StyleGlobalSettings.New(new[] { ("Heading1", "true"), ("Heading2", "false"), ("Title", "true") }));
            // Heading1 and Title are true and Heading2 is false, so the joined list is "Heading
            // 1;Title" and the old keys are removed. A style with no such keys gets
            // DefaultHeaderStyles.
            Assert.Equal("Heading 1;Title", Right(HeaderSettingsTransforms.Transform(legacyHeaders)).GlobalSettings.Get("HeaderStyles").IfNone(""));
            Assert.True(Right(HeaderSettingsTransforms.Transform(legacyHeaders)).GlobalSettings.Get("Heading1").IsNone);
            Assert.Equal(HeaderSettingsTransforms.DefaultHeaderStyles, Right(HeaderSettingsTransforms.Transform(style)).GlobalSettings.Get("HeaderStyles").IfNone(""));

            // "2.1" is split off as edition 2. Because UK English already exists, the returned id
            // is named "UK English (Custom)".
            var renamed = Right(StyleIdDecimalTransform.Transform(() => List(StyleId.New("UK English", 1)), style.With(Id: StyleId.New("UK English 2.1"))));
            Assert.Equal(StyleId.New("UK English (Custom)", 2), renamed.Id);
        }

        [Fact]
        public void CombinersCarryACustomStyleOntoANewBase()
        {
            var target = Style("Base 2", Rules(7, options: List(new StyleOption("1", "Old", uniqueId: 1)), choices: List(Choice("color", "colour", 2))))
                .With(GlobalSettings: StyleGlobalSettings.New(new[] { ("IgnoreFootnotes", "false"), ("PoweredByLogo", "base.png") }));
            var source = Style("Custom",
                    Rules(7, options: List(new StyleOption("1", "New", uniqueId: 5), new StyleOption("2", "Extra", uniqueId: 6)),
                        choices: List(Choice("color", "hue", 7), Choice("center", "centre", 8)),
                        fineTunings: List(new StyleFineTuning("Max", "9", uniqueId: 9))),
                    Rules(13, choices: List(Choice("utilise", "use", 10))))
                .With(GlobalSettings: StyleGlobalSettings.New(new[] { ("IgnoreFootnotes", "true"), ("PoweredByLogo", "custom.png") }));

            // Each combiner takes the result of the one before, starting from the target, and
            // merges the source into it.
            var combined = PerfectIt.Configuration.SingletonServices.StyleCombiners.Fold(target, (t, combine) => combine(t, source));

            var rules = combined.Rules[CheckId.New(7)];
            Assert.Equal(StyleId.New("Base 2"), combined.Id);
            // The target's choice for "color" wins over the source's, and the source's new
            // "center" choice is appended.
            Assert.Equal(new[] { "colour", "centre" }, rules.Choices.Map(c => c.Replace.Value).ToArray());
            // Option 1 takes the source's value but keeps the target's unique id 1. Option 2,
            // which only the source has, is added with unique id 0.
            Assert.Equal(new[] { ("1", "New", 1), ("2", "Extra", 0) }, rules.Options.Map(o => (o.Key.Value, o.Value, o.UniqueId)).ToArray());
            Assert.Equal("9", rules.FineTuning.Single().Value.Value);
            Assert.Equal("use", combined.Rules[CheckId.New(13)].Choices.Single().Replace.Value);
            // IgnoreFootnotes comes from the source, while PoweredByLogo keeps the target's value.
            Assert.True(combined.GlobalSettings.GetIgnoreFootnotes());
            Assert.Equal("base.png", combined.GlobalSettings.Get("PoweredByLogo").IfNone(""));
        }
    }
}
