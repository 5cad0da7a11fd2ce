/*
 * Gathers a five-paragraph document and checks the per-paragraph arrays, which are indexed from 1,
 * and the paragraph bounds recorded in the sections.
 */
using TorvoTor.PerfectIt.DataTypes.Sections;
using Xunit;

namespace Tests.Core
{
    [Collection("Word stand-in documents")]
    public class GatherTests
    {
        [Fact]
        public void GatherFillsParagraphsFirstWordsAndTypes()
        {
            using var doc = new CoreTestDocument(
                "Heading 1|Results of the survey",
                "The survey ran for two weeks.",
                "",
                "• first item;",
                "• second item.");
            var (data, sections) = doc.Gathered();

            // Index 1 holds the heading, so the arrays start at 1.
            Assert.Equal("Results of the survey", data.arrParagraphStrings[1]);
            Assert.Equal("The survey ran for two weeks.", data.arrParagraphStrings[2]);
            // The first word is stored upper-cased.
            Assert.Equal("THE", data.arrStrUcaseFirstWordsSplit[2]);
            Assert.Equal(SectionParagraphTypes.Heading1, data.arrExpectedParaTypes[1]);
            Assert.Equal(SectionParagraphTypes.Body, data.arrExpectedParaTypes[2]);
            // The empty line gives a Blank paragraph and the "•" line a Bullet one.
            Assert.Equal(SectionParagraphTypes.Blank, data.arrExpectedParaTypes[3]);
            Assert.Equal(SectionParagraphTypes.Bullet, data.arrExpectedParaTypes[4]);
            // Breaks between words, as the paragraph adjuster counts them.
            Assert.Equal(5, data.WordCountInEachParaFromSplit[2]);
            // Paragraph 2's bounds in the sections are where its text stands in the document.
            var bounds = sections.ParagraphRanges.Find(ParagraphKey.New(2)).IfNone(() => null);
            Assert.Equal("The survey ran for two weeks.", doc.Document.Range(bounds.StartValue, bounds.EndValue).Text.TrimEnd('\r'));
        }
    }
}
