using System;
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.Presenters;
using TorvoTor.PerfectIt.StyleSheetEditor.Services;
using Xunit;

namespace Tests.Styles
{
    /// <summary>Teaching the style from an issue: always prefer and never find.</summary>
    public class CustomizationMenuServiceTests : IDisposable
    {
        private readonly StyleTestFolder temp = new StyleTestFolder();

        public void Dispose() => temp.Dispose();

        [Fact]
        public void EntriesGoIntoTheStyleOrItsCustomCopyAndPersist()
        {
            var service = temp.NewService();
            var builtIn = StyleId.New("UK English");
            var myStyle = StyleId.New("Taught");
            var check = CheckTypes.PreferredSpelling;
            Assert.True(service.IsCurrentStyleReadOnly(builtIn));
            int BuiltInChoices() => service.GetStyle(builtIn).Bind(s => s.Rules.Find(check.Id)).Map(r => r.Choices.Count).IfNone(0);
            var builtInChoices = BuiltInChoices();
            var menu = new CustomizationMenuService(service, builtIn, new StyleCustomizationPreparer(service, myStyle).Prepare);

            // A built-in style is not changed: a custom copy is made and takes the entry.
            var added = menu.AddAlwaysPreferChoice(check.Id, SearchTerm.New("gaol"), ReplaceTerm.New("jail"))
                .IfLeft(f => throw new Exception(f.Message));
            Assert.IsType<NewCustomStyle>(added);
            Assert.Equal(myStyle, added.GetStyle().Id);
            Assert.Equal(builtInChoices, BuiltInChoices());

            // The next entry goes into the existing custom copy.
            var neverFind = menu.AddNeverFindChoice(check.Id, SearchTerm.New("e-mail")).IfLeft(f => throw new Exception(f.Message));
            Assert.IsType<ExistingCustomStyle>(neverFind);

            // An editable style takes the entry itself.
            menu.SetStyle(myStyle);
            Assert.IsType<NoStyleChange>(menu.AddNeverFindChoice(check.Id, SearchTerm.New("colour")).IfLeft(f => throw new Exception(f.Message)));

            // The entries are kept in the library, and a re-run of the check reads them.
            var reopened = temp.NewService();
            var findReplace = reopened.GetStyleResultsForCheck(myStyle, check).IfNone(() => throw new Exception("no results")).FindReplace;
            var rows = Enumerable.Range(0, findReplace.GetLength(0)).Select(i => (find: findReplace[i, 0], replace: findReplace[i, 1], neverFind: findReplace[i, 4])).ToList();
            Assert.Contains(("gaol", "jail", "0"), rows);
            Assert.Contains(("e-mail", string.Empty, "1"), rows);
            Assert.Contains(("colour", string.Empty, "1"), rows);

            // A style that is not there gives a failure, not an exception.
            menu.SetStyle(StyleId.New("No such style"));
            Assert.True(menu.AddNeverFindChoice(check.Id, SearchTerm.New("x")).IsLeft);
        }
    }
}
