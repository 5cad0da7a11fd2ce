/*
 * Runs the style service over its SQLite event repository in a temporary folder that starts with
 * the shipped styles. Commands change the library and return Either, with Left for a refused
 * change. A second service opened on the same file must see the same styles. The tests also cover
 * the read-only rule for built-in styles, where changes to a read-only style are sent, the table
 * form the checks read, and which styles licence locks and edition filters make available.
 */
using System;
using System.IO;
using System.Linq;
using LanguageExt;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.Presenters;
using Xunit;

namespace Tests.Styles
{
    /// <summary>The style library over its SQLite repository, with the shipped styles.</summary>
    public class StyleLibraryTests : IDisposable
    {
        private readonly StyleTestFolder temp = new StyleTestFolder();

        public void Dispose() => temp.Dispose();

        [Fact]
        public void ChangesPersistAcrossReopen()
        {
            var service = temp.NewService();
            var copy = StyleId.New("House");
            var check = CheckId.New(13);

            // Copying UK English gives House, a writable style whose parent is UK English edition
            // 1.
            Assert.True(service.ProcessCommand(service.NewCopyStyleCommand(StyleId.New("UK English"), copy)).IsRight);
            Assert.True(service.ProcessCommand(service.NewCreateStyleChoiceCommand(StyleChoiceGroup.Empty, copy, check,
                SearchTerm.New("utilise"), ReplaceTerm.Empty, StyleInstructions.Empty, false, false, true, StyleAnnotations.Empty)).IsRight);
            // The rename only succeeds because MyStyle already exists in the shipped library.
            Assert.True(service.ProcessCommand(service.NewRenameStyleCommand(StyleId.New("MyStyle"), StyleId.New("Mine"))).IsRight);
            // Built-in styles can be neither changed in place nor deleted.
            Assert.True(service.ProcessCommand(service.NewDeleteStyleCommand(StyleId.New("UK English", 1))).IsLeft);
            Assert.True(service.ProcessCommand(service.NewCreateStyleChoiceCommand(StyleChoiceGroup.Empty, StyleId.New("UK English"), check,
                SearchTerm.New("x"), ReplaceTerm.Empty, StyleInstructions.Empty, false, false, true, StyleAnnotations.Empty)).IsLeft);

            // A new service over the same database file, so every assertion after this line
            // depends on the commands having been stored, not kept in memory.
            var reopened = temp.NewService();
            var house = reopened.GetStyle(copy).IfNone(() => throw new Exception("copy lost"));
            Assert.Equal(StyleId.New("UK English", 1), house.ParentId.IfNone(StyleId.Empty));
            var choice = house.Rules[check].Choices.Single(c => c.Find.Value == "utilise");
            Assert.True(choice.NeverFind);
            // The new choice's unique id must occur exactly once in the whole style.
            Assert.Equal(1, house.AllUniqueIds().Count(id => id == choice.UniqueId));
            Assert.True(reopened.GetStyle(StyleId.New("MyStyle")).IsNone);
            Assert.True(reopened.GetStyle(StyleId.New("Mine")).IsSome);
            // The copy is writable, while the built-in style it came from stays read-only.
            Assert.False(reopened.IsCurrentStyleReadOnly(copy));
            Assert.True(reopened.IsCurrentStyleReadOnly(StyleId.New("UK English")));

            // The checks read the style's rules as tables: the never-find term and the merged instructions.
            var results = house.MergeExceptTermsToStyleInstructionsAndConvert(check);
            // GetUpperBound(0) is the index of the last row, the row of the term added last.
            // Column 0 holds its find text and column 4 holds "1" for the never-find flag.
            Assert.Equal("utilise", results.FindReplace[results.FindReplace.GetUpperBound(0), 0]);
            Assert.Equal("1", results.FindReplace[results.FindReplace.GetUpperBound(0), 4]);
            Assert.Contains("utilise", results.Instructions);

            // A change to a read-only style goes into the user's custom style, made when missing.
            var uk = reopened.GetStyle(StyleId.New("UK English")).IfNone(() => throw new Exception("missing"));
            // Prepare gives NoStyleChange for a style that is already writable.
            Assert.IsType<NoStyleChange>(new StyleCustomizationPreparer(reopened, StyleId.New("Mine")).Prepare(house).IfLeft(f => throw new Exception(f.Message)));
            // For a read-only style it gives ExistingCustomStyle when the named custom style, Mine
            // here, exists.
            Assert.IsType<ExistingCustomStyle>(new StyleCustomizationPreparer(reopened, StyleId.New("Mine")).Prepare(uk).IfLeft(f => throw new Exception(f.Message)));
            // When the named custom style, Fresh, is missing, Prepare makes it and returns
            // NewCustomStyle, which must not be read-only.
            var made = new StyleCustomizationPreparer(reopened, StyleId.New("Fresh")).Prepare(uk).IfLeft(f => throw new Exception(f.Message));
            Assert.IsType<NewCustomStyle>(made);
            Assert.False(reopened.IsCurrentStyleReadOnly(made.GetStyle().Id));
        }

        [Fact]
        public void AvailableStylesFollowTheLicenceUnlocks()
        {
            var service = temp.NewService();
            var uk = service.GetStyle(StyleId.New("UK English")).IfNone(() => throw new Exception("shipped style missing"));
            // The results of these two commands are not checked. The first makes Locked edition 1,
            // which carries the LockedStyles lock; the second adds UK English edition 2 above the
            // shipped edition 1.
            service.ProcessCommand(service.NewCreateStyleCommand(uk.With(Id: StyleId.New("Locked", 1), GlobalSettings: StyleGlobalSettings.New(new (string, string)[0], StyleLocks.LockedStyles))));
            service.ProcessCommand(service.NewCreateStyleCommand(uk.With(Id: StyleId.New("UK English", 2))));

            // The three arguments are the unlocked locks, whether every edition is listed and
            // whether custom styles are listed. With no locks unlocked, Locked 1 is unavailable;
            // unlocking LockedStyles makes it available.
            var locked = service.GetAvailableStyles(StyleLocks.None, false, true);
            Assert.DoesNotContain(StyleId.New("Locked", 1), locked);
            Assert.Contains(StyleId.New("Locked", 1), service.GetUnavailableStyles(StyleLocks.None, false, true));
            Assert.Contains(StyleId.New("Locked", 1), service.GetAvailableStyles(StyleLocks.LockedStyles, false, true));

            // Latest editions only, unless all are asked for; custom styles only when asked for.
            Assert.Contains(StyleId.New("UK English", 2), locked);
            Assert.DoesNotContain(StyleId.New("UK English", 1), locked);
            // Passing true as the second argument brings back older editions such as UK English 1.
            Assert.Contains(StyleId.New("UK English", 1), service.GetAvailableStyles(StyleLocks.None, true, true));
            Assert.DoesNotContain(StyleId.New("MyStyle"), service.GetAvailableStyles(StyleLocks.None, false, false));
            // A lookup by name alone resolves to the latest edition, here 2.
            Assert.Equal(StyleId.New("UK English", 2), service.GetStyle(StyleId.New("UK English")).Map(s => s.Id).IfNone(StyleId.Empty));
        }
    }

    internal static class StyleResultsTestExtensions
    {
        /// <summary>
        /// Merges the style's rules except terms into style instructions, then converts them to the
        /// table form for the check type with this id. It throws when no check type has the id or
        /// when the conversion gives no results.
        /// </summary>
        public static TorvoTor.PerfectIt.Styles.Legacy.DataTypes.StyleResults MergeExceptTermsToStyleInstructionsAndConvert(this StyleDefinition style, CheckId check) =>
            TorvoTor.PerfectIt.Styles.DataTypes.Extensions.StyleDefinitionExtensions.MergeExceptTermsToStyleInstructions(style)
                .ToStyleResults(TorvoTor.PerfectIt.Core.Checks.Configuration.CheckTypes.GetById(check).IfNone(() => throw new Exception("no check")))
                .IfNone(() => throw new Exception("no results"));
    }
}
