/*
 * Runs checks whose findings depend on formatting, the spelling dictionary or a style option, each
 * on its own CoreTestDocument, and asserts the "main / reverse" pairs each check reports.
 */
using LanguageExt;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Styles.DataTypes;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// The checks whose rule reads more than the text (a spaced hyphen, italics, the spelling
    /// dictionary, the style's options), run through CheckRunnerService as the pane runs them.
    /// </summary>
    [Collection("Word stand-in documents")]
    public class CheckRuleTests
    {
        [Fact]
        public void ASpacedHyphenBesideTheClosedFormIsFound()
        {
            using var doc = new CoreTestDocument("It is a well-known fact.", "Another well-known rule.", "A well - known name.");
            // Two closed uses outweigh the spaced one, which is reported against the closed form.
            Assert.Equal(new[] { "well - known / well-known" }, doc.Found(CheckTypes.HyphenationSpaces));
        }

        [Fact]
        public void ATermInItalicsInOnePlaceAndUprightInAnotherIsFound()
        {
            using var doc = new CoreTestDocument("We argue a priori here.", "The a priori case is weak.");
            var start = doc.HostApp.ActiveDocument.Content.Text.IndexOf("a priori");
            // Italicises the first "a priori" (-1 is Word's true). Both forms have the same text,
            // so the pair reads the same on each side.
            doc.HostApp.ActiveDocument.Range(start, start + "a priori".Length).Font.Italic = -1;
            Assert.Equal(new[] { "a priori / a priori" }, doc.Found(CheckTypes.Italics));
        }

        [Fact]
        public void AMisspeltWordBesideItsRightSpellingIsFound()
        {
            using var doc = new CoreTestDocument("We recieve letters.", "They receive gifts.", "I receive it.");
            // recieve is paired with receive, which the text uses twice.
            Assert.Equal(new[] { "recieve / receive" }, doc.Found(CheckTypes.CommonTypos));
        }

        [Fact]
        public void TheSerialCommaFollowsTheStylesOption()
        {
            var style = CoreTestDocument.Style(new StyleRules(CheckTypes.OxfordComma.Id, options: Prelude.List(new StyleOption("1", "Serial comma", uniqueId: 1))));
            using var doc = new CoreTestDocument("We like cats, dogs and fish.", "They had tea, milk and sugar.");
            // With the serial-comma option, both lists that lack the comma are reported with it
            // added. With the rule-less default style, the two consistent lists give nothing.
            Assert.Equal(new[] { "cats, dogs and fish / cats, dogs, and fish", "tea, milk and sugar / tea, milk, and sugar" }, doc.Found(CheckTypes.OxfordComma, style));
            Assert.Empty(doc.Found(CheckTypes.OxfordComma));
            // A clause joined by ", and" after a list is not the list's last item.
            style = CoreTestDocument.Style(new StyleRules(CheckTypes.OxfordComma.Id, options: Prelude.List(new StyleOption("1", "No serial comma", uniqueId: 1))));
            using var flag = new CoreTestDocument("It was red, white, and blue, and the birds sang.");
            // Only the three-colour list loses its serial comma, and the comma before "and the
            // birds sang" is left alone.
            Assert.Equal(new[] { "red, white, and blue / red, white and blue" }, flag.Found(CheckTypes.OxfordComma, style));
        }
    }
}
