/*
 * Each test writes a few lines into a CoreTestDocument and reads back, through Found, one "main /
 * reverse" string per result group of a check. Positive and empty assertions are paired: text that
 * mixes two forms yields a group, and the same text written one way yields none. A style can be
 * passed to supply terms that the check reads from the style. The abbreviation table is produced
 * separately, from document text alone, through CheckRunner.StartTest.
 */
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Each check family finds its kind of inconsistency in a short document (gathered by
    /// GatherInfo, checked through CheckRunnerService) and finds nothing where it is absent.
    /// </summary>
    [Collection("Word stand-in documents")]
    public class CheckFamilyTests
    {
        private static string[] Found(TorvoTor.PerfectIt.DataTypes.Checks.CheckType check, params string[] lines) => Found(check, null, lines);

        private static string[] Found(TorvoTor.PerfectIt.DataTypes.Checks.CheckType check, StyleDefinition style, params string[] lines)
        {
            using var doc = new CoreTestDocument(lines);
            return doc.Found(check, style);
        }

        [Fact]
        public void WordFormsWrittenTwoWaysAreFound()
        {
            // The more frequent form comes first: email appears twice and e-mail once, giving
            // "email / e-mail". The same order holds below for organise, co-operate, five, do not
            // and café.
            Assert.Equal(new[] { "email / e-mail" },
                Found(CheckTypes.HyphenationWords, "Send an email today.", "The email arrived.", "Reply by e-mail."));
            // Only one spelling of the word appears, so no group is formed.
            Assert.Empty(Found(CheckTypes.HyphenationWords, "Send an email today.", "Reply by email."));

            Assert.Equal(new[] { "organise / organize" },
                Found(CheckTypes.PreferredSpelling, "We organise the files.", "They organise talks.", "Please organize it."));
            Assert.Empty(Found(CheckTypes.PreferredSpelling, "We organise the files.", "They realise it."));

            Assert.Equal(new[] { "co-operate / cooperate" },
                Found(CheckTypes.CompoundWords, "We co-operate.", "They co-operate.", "All cooperate."));

            Assert.Equal(new[] { "five / 5" }, Found(CheckTypes.NumCharacters, "There were five cats.", "Then 5 dogs came.", "And five birds."));
            Assert.Equal(new[] { "do not / don't" }, Found(CheckTypes.Contractions, "We do not agree.", "They do not care.", "I don't know."));
            Assert.Equal(new[] { "café / cafe" }, Found(CheckTypes.Accents, "The café opened.", "A café nearby.", "The cafe closed."));
            Assert.Equal(new[] { "the the / the" }, Found(CheckTypes.CommonTypos, "We saw the the house."));
            Assert.Empty(Found(CheckTypes.CommonTypos, "We saw the house."));
        }

        [Fact]
        public void AbbreviationProblemsAreFound()
        {
            // The lines are built so that each abbreviation problem occurs once. WHO is used
            // before its definition and then defined twice, GDP is defined two ways and never used
            // afterwards, and NATO is never defined.
            var text = new[]
            {
                "The WHO met in May.",
                "The World Health Organization (WHO) spoke.",
                "Later the World Health Organization (WHO) spoke again.",
                "The gross domestic product (GDP) grew.",
                "The Gross Domestic Plan (GDP) failed.",
                "NATO was not defined.",
            };
            Assert.Equal(new[] { "World Health Organization (WHO) / WHO" }, Found(CheckTypes.AbbrevDefinedTwice, text));
            Assert.Equal(new[] { "WHO / World Health Organization (WHO)" }, Found(CheckTypes.AbbrevUsedBeforeDefinition, text));
            // The second, differing definition is the one reported.
            Assert.Equal(new[] { "GDP / Gross Domestic Plan" }, Found(CheckTypes.AbbrevWithTwoDefinitions, text));
            // A problem with no second form reports an empty reverse part, hence the trailing " /
            // ".
            Assert.Equal(new[] { "NATO / " }, Found(CheckTypes.AbbrevWithoutDefinitions, text));
            Assert.Equal(new[] { "GDP / " }, Found(CheckTypes.AbbrevNotUsed, text));
            Assert.Empty(Found(CheckTypes.AbbrevUsedBeforeDefinition, "The World Health Organization (WHO) spoke.", "The WHO met."));

            // The table of abbreviations, as the pane asks for it: from the document text alone.
            var table = TorvoTor.PerfectIt.Core.Checks.CheckRunner.StartTest(null, null, null,
                new TorvoTor.PerfectIt.Core.DataTypes.GatherData { DocumentText = string.Join("\r", text) },
                new TorvoTor.PerfectIt.Core.DataTypes.TestData { TestType = CheckTypes.GenerateAbbrevTable });
            // The table has one line per abbreviation in alphabetical order. Each line is the
            // abbreviation, a tab, then its first definition as written (GDP keeps the lower-case
            // form), and NATO's definition is empty. The platform newline is normalised to \r\n
            // before comparing.
            Assert.Equal("GDP\tgross domestic product\r\nNATO\t\r\nWHO\tWorld Health Organization", table.RegexPattern.Replace(System.Environment.NewLine, "\r\n"));
            // A hyphenated word may give one letter.
            table = TorvoTor.PerfectIt.Core.Checks.CheckRunner.StartTest(null, null, null,
                new TorvoTor.PerfectIt.Core.DataTypes.GatherData { DocumentText = "The Organisation for Economic Co-operation and Development (OECD) met." },
                new TorvoTor.PerfectIt.Core.DataTypes.TestData { TestType = CheckTypes.GenerateAbbrevTable });
            // O, E, C and D come from Organisation, Economic, Co-operation and Development. "for"
            // and "and" give no letter, and Co-operation gives only its C.
            Assert.Equal("OECD\tOrganisation for Economic Co-operation and Development", table.RegexPattern);
        }

        [Fact]
        public void HeadingsAndListsWrittenTwoWaysAreFound()
        {
            // A "Heading 1|" prefix gives the paragraph that style. Two title-case headings
            // against one in sentence case yield the first heading paired with the odd one.
            Assert.Equal(new[] { "Results of the Survey / Methods used here" },
                Found(CheckTypes.CapOfHeadings, "Heading 1|Results of the Survey", "Text.", "Heading 1|Background and Scope", "Heading 1|Methods used here"));
            Assert.Empty(Found(CheckTypes.CapOfHeadings, "Heading 1|Results of the Survey", "Heading 1|Background and Scope"));

            // apples and plums end in a semicolon and pears has no mark, so apples is paired with
            // pears.
            Assert.Equal(new[] { "• apples; / • pears" },
                Found(CheckTypes.BulletPuncWithinAList, "Intro:", "• apples;", "• pears", "• plums;", "• figs."));
            Assert.Empty(Found(CheckTypes.BulletPuncWithinAList, "Intro:", "• apples;", "• plums;", "• figs."));

            Assert.Equal(new[] { "Table 1: Costs / Table 2. Income" },
                Found(CheckTypes.TableTitlesConsistency, "Caption|Table 1: Costs", "Text.", "Caption|Table 2. Income", "Caption|Table 3: Sales"));
            // Table 1 followed by Table 3 is reported with the number expected next, 2.
            Assert.Equal(new[] { "Table 3: Sales / Table 2" }, Found(CheckTypes.TableBoxFigureOrder, "Caption|Table 1: Costs", "Caption|Table 3: Sales"));

            Assert.Equal(new[] { "• Apples / • pears" },
                Found(CheckTypes.BulletCapWithinAList, "Intro:", "• Apples", "• Plums", "• pears"));

            // Items in Word's bulleted list style.
            Assert.Equal(new[] { "train the staff; / buy the tools." },
                Found(CheckTypes.BulletPuncWithinAList, "Intro:", "List Bullet|train the staff;", "List Bullet|buy the tools.", "List Bullet|review the results"));
            Assert.Equal(new[] { "train the staff; / Buy the tools." },
                Found(CheckTypes.BulletCapWithinAList, "Intro:", "List Bullet|train the staff;", "List Bullet|Buy the tools.", "List Bullet|review the results"));
        }

        [Fact]
        public void PhrasesAndPunctuationWrittenTwoWaysAreFound()
        {
            Assert.Equal(new[] { "Prime Minister / prime minister" },
                Found(CheckTypes.CapOfPhrases, "We met the Prime Minister today.", "Later the Prime Minister left.", "The prime minister spoke."));
            // Two lists use the serial comma and one does not, so the odd list is reported first
            // with the majority form as its other form.
            Assert.Equal(new[] { "red, green and blue / red, green, and blue" },
                Found(CheckTypes.OxfordComma, "We like cats, dogs, and fish.", "They had tea, milk, and sugar.", "Colours are red, green and blue."));
            Assert.Empty(Found(CheckTypes.OxfordComma, "We like cats, dogs, and fish.", "They had tea, milk, and sugar."));
            Assert.Equal(new[] { "( / " }, Found(CheckTypes.OpenBrackets, "This (is open.", "This (is closed)."));
            Assert.Equal(new[] { "[TBC] / " }, Found(CheckTypes.EditorialComments, "The date is [TBC] for now."));
            // 10,000 and 15,000 use a thousands comma, so 20000 is reported with the comma added.
            Assert.Equal(new[] { "20000 / 20,000" }, Found(CheckTypes.StylePoints, "We sold 10,000 cars.", "They sold 15,000 vans.", "Then 20000 bikes."));
            Assert.Empty(Found(CheckTypes.StylePoints, "We sold 10,000 cars.", "They sold 15,000 vans."));
        }

        [Fact]
        public void TheStylesOwnTermsAreFound()
        {
            // The style supplies a warning-word choice, utilise to use, and a Word wildcard choice
            // in which [0-9]@ matches one or more digits before " percent".
            var style = CoreTestDocument.Style(
                new StyleRules(CheckTypes.WarningWords.Id, choices: Prelude.List(Styles.StyleTestFolder.Choice("utilise", "use", 1))),
                new StyleRules(CheckTypes.Wildcards.Id, choices: Prelude.List(Styles.StyleTestFolder.Choice("[0-9]@ percent", "%", 2))));
            Assert.Equal(new[] { "utilise / use" }, Found(CheckTypes.WarningWords, style, "We utilise tools.", "We use tools."));
            Assert.Equal(new[] { "50 percent / %" }, Found(CheckTypes.Wildcards, style, "It rose 50 percent."));
            Assert.Empty(Found(CheckTypes.WarningWords, style, "We use tools."));
        }
    }
}
