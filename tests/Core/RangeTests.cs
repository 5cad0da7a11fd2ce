/*
 * Exercises the add-in's locating and fixing steps on CoreTestDocument texts.
 * Ranges.GetRangeArrays turns a check result into document ranges and counts per group and form,
 * within the section bounds it is given. Fix builds the replacement text for each located form in
 * either direction. ReplaceFunction edits one range and updates it through ref. WildcardFR finds
 * matches of the style's find-and-replace patterns and, once switched to AutoFix, writes their
 * replacements.
 */
using System.IO;
using LanguageExt;
using PerfectIt;
using PerfectIt.Configuration;
using PerfectIt.Models;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using Xunit;

namespace Tests.Core
{
    [Collection("Word stand-in documents")]
    public class RangeTests
    {
        [Fact]
        public void GetRangeArraysMapsResultsToTheirDocumentRanges()
        {
            using var doc = new CoreTestDocument("Send an email today.", "The email arrived.", "Reply by e-mail.");
            var (gatherData, sections) = doc.Gathered();
            // The check result is converted into the model that GetRangeArrays reads.
            var result = doc.Check(CheckTypes.HyphenationWords).ToCheckDataModel();
            using var styles = new Styles.StyleTestFolder();
            var ranges = new Ranges(new ProFeaturesService(), doc.Spelling, doc.Logger, styles.NewService(), doc.App, 16, doc.Document);

            var located = ranges.GetRangeArrays(new ProFeaturesService(), StyleId.New("Test style"), CheckTypes.HyphenationWords, null,
                result, gatherData.arrExpectedParaTypes, sections, false, "test", string.Empty, gatherData.DocumentText);

            var text = doc.Document.Range().Text;
            // Counts are indexed [group, form]: the two emails are main locations and the one
            // e-mail is the reverse.
            Assert.Equal(2, located.arrResultsCount[0, 0]);
            Assert.Equal(1, located.arrResultsCount[0, 1]);
            Assert.Equal("email", located.arrMainMatches[0, 1].Text);
            // The second main match is the email after "The ", four characters in.
            Assert.Equal(text.IndexOf("The email") + 4, located.arrMainMatches[0, 1].Start);
            Assert.Equal("e-mail", located.arrReverseRanges[0, 0].Text);
            Assert.Equal(text.IndexOf("e-mail"), located.arrReverseRanges[0, 0].Start);

            // A location outside the checked range is left out.
            var firstParagraphOnly = sections.With(TorvoTor.PerfectIt.DataTypes.Sections.TextPosition.New(0),
                TorvoTor.PerfectIt.DataTypes.Sections.TextPosition.New(text.IndexOf("The email")));
            // The sections now end where "The email" begins, so only the first paragraph's email
            // lies inside, and the counts fall to one main location and no reverse one.
            located = ranges.GetRangeArrays(new ProFeaturesService(), StyleId.New("Test style"), CheckTypes.HyphenationWords, null,
                doc.Check(CheckTypes.HyphenationWords).ToCheckDataModel(), gatherData.arrExpectedParaTypes, firstParagraphOnly, false, "test", string.Empty, gatherData.DocumentText);
            Assert.Equal(1, located.arrResultsCount[0, 0]);
            Assert.Equal(0, located.arrResultsCount[0, 1]);
        }

        [Fact]
        public void ItalicsLocatesUprightUsesAsTheMainFormAndItalicOnesAsTheReverseEvenWhenTheStyleSkipsItalics()
        {
            using var doc = new CoreTestDocument("We argue a priori here.", "The a priori case is weak.");
            var start = doc.Document.Range().Text.IndexOf("a priori");
            // Italicises the first occurrence (-1 is Word's true).
            doc.Document.Range(start, start + "a priori".Length).Font.Italic = -1;
            var (gatherData, sections) = doc.Gathered();
            using var styles = new Styles.StyleTestFolder();
            // IgnoreItalics is set on the style results, yet the Italics locations are still
            // returned.
            var ranges = new Ranges(new ProFeaturesService(), doc.Spelling, doc.Logger, styles.NewService(), doc.App, 16, doc.Document)
            { oStyle = new StyleResults { TextSectionPreferences = { IgnoreItalics = true } } };

            var located = ranges.GetRangeArrays(new ProFeaturesService(), StyleId.New("Test style"), CheckTypes.Italics, null,
                doc.Check(CheckTypes.Italics).ToCheckDataModel(), gatherData.arrExpectedParaTypes, sections, false, "test", string.Empty, gatherData.DocumentText);

            Assert.Equal((1, 1), (located.arrResultsCount[0, 0], located.arrResultsCount[0, 1]));
            // The upright use is the later one, found with LastIndexOf, and the italic one begins
            // at start.
            Assert.Equal(doc.Document.Range().Text.LastIndexOf("a priori"), located.arrMainMatches[0, 0].Start);
            Assert.Equal(start, located.arrReverseRanges[0, 0].Start);
        }

        [Fact]
        public void ScriptedDigitsUnderTheStylesChoiceListOnlyTheUsesAgainstIt()
        {
            // "m2" with a superscript 2, with a subscript 2, and plain; the style asks for superscript.
            using var doc = new CoreTestDocument("An area of 5 m2 here.", "Another 7 m2 there.", "And 9 m2 more.");
            var text = doc.Document.Range().Text;
            int first = text.IndexOf("m2"), second = text.IndexOf("m2", first + 1);
            // first + 1 is the "2" after "m": the first 2 becomes superscript, the second
            // subscript, and the third stays plain.
            doc.Document.Range(first + 1, first + 2).Font.Superscript = -1;
            doc.Document.Range(second + 1, second + 2).Font.Subscript = -1;
            var style = CoreTestDocument.Style(new TorvoTor.PerfectIt.Styles.DataTypes.StyleRules(CheckTypes.Superscript.Id,
                options: Prelude.List(new TorvoTor.PerfectIt.Styles.DataTypes.StyleOption("1", "Superscript", uniqueId: 1))));
            var (gatherData, sections) = doc.Gathered(style);
            using var styles = new Styles.StyleTestFolder();
            var ranges = new Ranges(new ProFeaturesService(), doc.Spelling, doc.Logger, styles.NewService(), doc.App, 16, doc.Document);

            var located = ranges.GetRangeArrays(new ProFeaturesService(), StyleId.New("Test style"), CheckTypes.Superscript, null,
                doc.Check(CheckTypes.Superscript, style).ToCheckDataModel(), gatherData.arrExpectedParaTypes, sections, false, "test", string.Empty, gatherData.DocumentText);

            // Only the two uses against the superscript choice are located, both as main matches
            // with no reverse: the subscript m2 and the plain last one.
            Assert.Equal((2, 0), (located.arrResultsCount[0, 0], located.arrResultsCount[0, 1]));
            Assert.Equal(second, located.arrMainMatches[0, 0].Start);
            Assert.Equal(text.LastIndexOf("m2"), located.arrMainMatches[0, 1].Start);
        }

        [Fact]
        public void FixesTurnEachLocationIntoTheOtherForm()
        {
            using var doc = new CoreTestDocument("Email us today.", "The email arrived.", "Reply by e-mail.", "Then the Project Board met.", "The project board agreed.", "A project board vote.", "Heading 1|Results of the Survey",
                "Heading 1|Background and Scope", "Heading 1|Methods used here");
            var fix = new TorvoTor.PerfectIt.Core.Checks.Fix(doc.Spelling, doc.Logger);
            var words = doc.Check(CheckTypes.HyphenationWords);
            var data = new TorvoTor.PerfectIt.Core.DataTypes.FixData
            {
                TestType = CheckTypes.HyphenationWords, arrStringResults = words.arrResultsString, arrCountResults = words.arrResultsCount,
                arrTextFromRanges = new[,] { { "Email", "email" } },
            };
            // The found text "Email" keeps its capital in the fix, giving "E-mail", while "email"
            // becomes "e-mail".
            Assert.Equal(new[,] { { "E-mail", "e-mail" } }, fix.BuildFixArray(data));
            // One reverse-form location now holds text and the second slot is empty.
            data.arrTextFromRanges = new[,] { { "e-mail", null } };
            // Direction 1 turns the reverse form back into the main one, so "e-mail" becomes
            // "email".
            Assert.Equal("email", fix.BuildFixArray(data, 1)[0, 0]);
            // The option a direction offers is the form its fixes write, for each location.
            Assert.Equal(new[,] { { "e-mail", "e-mail" } }, fix.BuildOptionButtonArray(data, new string[1, 2]));
            Assert.Equal("email", fix.BuildOptionButtonArray(data, null, 1)[0, 0]);
            // Capitalisation of phrases writes the other form's capitals, not the found text's.
            var phrases = doc.Check(CheckTypes.CapOfPhrases);
            data = new TorvoTor.PerfectIt.Core.DataTypes.FixData
            {
                TestType = CheckTypes.CapOfPhrases, arrStringResults = phrases.arrResultsString, arrCountResults = phrases.arrResultsCount,
                arrTextFromRanges = new[,] { { "Project Board" } },
            };
            // "Project Board" appears once against two lower-case uses, so fixing it in direction
            // 1 gives "project board".
            Assert.Equal("project board", fix.BuildFixArray(data, 1)[0, 0]);

            var headings = doc.Check(CheckTypes.CapOfHeadings);
            data = new TorvoTor.PerfectIt.Core.DataTypes.FixData
            {
                TestType = CheckTypes.CapOfHeadings, arrStringResults = headings.arrResultsString, arrCountResults = headings.arrResultsCount,
                arrTextFromRanges = new[,] { { "Methods used here" } },
            };
            // The sentence-case heading is rewritten in title case to match the other two.
            Assert.Equal("Methods Used Here", fix.BuildFixArray(data, 1)[0, 0]);
        }

        [Fact]
        public void ReplaceFunctionFixesARangeAndWritesTheOldTextBack()
        {
            using var doc = new CoreTestDocument("Send an e-mail today.");
            using var styles = new Styles.StyleTestFolder();
            var ranges = new Ranges(new ProFeaturesService(), doc.Spelling, doc.Logger, styles.NewService(), doc.App, 16, doc.Document);
            // Offsets 8 to 14 cover "e-mail": "Send an " is eight characters and "e-mail" six.
            var range = doc.Document.Range(8, 14);
            ranges.ReplaceFunction(CheckTypes.HyphenationWords, ref range, "email");
            Assert.Equal("Send an email today.\r", doc.Document.Range().Text);
            // The range passed by ref now covers the new text, so the second call replaces exactly
            // that text.
            Assert.Equal("email", range.Text);
            ranges.ReplaceFunction(CheckTypes.HyphenationWords, ref range, "e-mail");
            Assert.Equal("Send an e-mail today.\r", doc.Document.Range().Text);

            // A list item's punctuation is swapped without cutting the letter before it.
            using var list = new CoreTestDocument("• apples, and", "• pears");
            // Offsets 0 to 13 cover "• apples, and", the whole first item without its paragraph
            // mark.
            var item = list.Document.Range(0, 13);
            new Ranges(new ProFeaturesService(), list.Spelling, list.Logger, styles.NewService(), list.App, 16, list.Document)
                .ReplaceFunction(CheckTypes.BulletPuncWithinAList, ref item, "; and");
            Assert.Equal("• apples; and\r• pears\r", list.Document.Range().Text);
        }

        [Fact]
        public void WildcardFindAndReplaceFindsThenFixesMatches()
        {
            using var doc = new CoreTestDocument("It rose 50 percent in May.", "Then 7 percent more.", "No change here.");
            using var styles = new Styles.StyleTestFolder();
            // The finder is configured directly. Its FindReplace row pairs a Word wildcard
            // pattern, whose @ repeats the digit class, with the replacement \1%, which writes
            // back the captured number.
            var finder = new WildcardFR(new ProFeaturesService(), doc.Spelling, doc.Logger, styles.NewService())
            {
                WordApp = doc.App,
                docTesting = doc.Document,
                docRange = doc.Document.Range(),
                arrExpected = new int[10],
                FunctionChooser = CheckTypes.Wildcards,
                oStyle = new StyleResults { BespokeExists = true, FindReplace = new[,] { { "([0-9]@) percent", @"\1%", string.Empty, "0", "0" } } },
            };

            // Under the Wildcards check, matches are only counted and located, and the text stays
            // unchanged.
            finder.FindMatches(false, false, "test");
            Assert.Equal(2, finder.arrCountResults[0, 0]);
            Assert.Equal("50 percent", finder.arrMainMatches[0, 0].Text);
            Assert.Equal("7 percent", finder.arrMainMatches[0, 1].Text);
            Assert.Equal("It rose 50 percent in May.\rThen 7 percent more.\rNo change here.\r", doc.Document.Range().Text);

            // Switching the same finder to AutoFix and searching again writes the replacements in
            // place, leaving the line without "percent" untouched.
            finder.FunctionChooser = CheckTypes.AutoFix;
            finder.FindMatches(false, false, "test");
            Assert.Equal("It rose 50% in May.\rThen 7% more.\rNo change here.\r", doc.Document.Range().Text);
        }
    }
}
