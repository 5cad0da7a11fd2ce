using System.IO;
using System.Linq;
using System.Windows.Forms;
using PerfectIt;
using Tests.Start;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using Xunit;

namespace Tests.Jobs10
{
    /// <summary>
    /// The jobs of checking a document, run as a user runs them: the module started as WordHost
    /// starts it, Start on the ribbon and in the pane, the trial reminder continued.
    /// </summary>
    public class CheckJobsTests
    {
        private static readonly string Sample = Path.Combine(StartTests.TestRoot(), "example", "sample.docx");

        [Fact]
        public void TheFixAreaShowsBothFormsOrADescriptionAlone()
        {
            var fix = new Fix(null, null);
            Assert.Equal(new[] { true, true, true, false, false }, fix.DescriptionToDisplay(CheckTypes.HyphenationWords));
            Assert.Equal(new[] { true, false, false, true, false }, fix.DescriptionToDisplay(CheckTypes.EditorialComments));
            Assert.Equal(ErrorType.Check, ErrorType.Fixable);
        }
    }
}
