/*
 * Drives the style windows over a StyleService backed by a SQLite file in a fresh temp folder.
 * Dispose clears the connection pools so the file is released before the folder is deleted. The
 * first test edits a setting of the built-in UK English style and clicks OK. It expects the change
 * to be saved into a new custom copy, reported through StyleNameChanged, while the built-in stays
 * unchanged. The second test shows the cleanup presenter writing a preference into an editable
 * style and refusing a built-in one.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanguageExt;
using PerfectIt.Configuration;
using TorvoTor.Logging.NLog;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.StyleSheetEditor;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
using TorvoTor.PerfectIt.StyleSheetEditor.Presenters;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.Database.PerfectIt5;
using Xunit;

namespace Tests.Editor
{
    /// <summary>The style windows as the pane builds them, over a real style library (run under Xvfb).</summary>
    public sealed class EditorWindowsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));

        private string DbPath => Path.Combine(folder, "PerfectItStyles.database.sqlite");

        public void Dispose()
        {
            // Pooled connections can keep the database file open, and releasing them lets the
            // recursive delete succeed.
            Mono.Data.Sqlite.SqliteConnection.ClearAllPools();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>
        /// Searches all nested controls, and Single throws unless exactly one control has the name.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void StyleSheetEditorSavesAChangedSettingIntoACustomCopyOfABuiltInStyle()
        {
            var service = new StyleService(new StyleEventSqlLiteRepository(DbPath));
            var renamed = StyleId.Empty;
            using (var editor = new StyleSheetEditor(service, new MemoryLoggerService(), new ProFeaturesService(), () => { },
                StyleId.New("UK English"), StyleId.New("MyStyle"), EditorMode.MyStyle, () => false, _ => { }))
            {
                // Captures the style id the editor reports when it saves under a new name.
                editor.StyleNameChanged += (s, e) => renamed = ((StyleNameChangedEventArgs)e).NewStyleId;
                editor.Show();
                // The row is found by its current value, and the new value is written straight
                // into the cell as an edit would leave it.
                var row = Find<DataGridView>(editor, "gridSettings").Rows.Cast<DataGridViewRow>()
                    .First(r => (string)r.Cells["Value"].Value == "Spaced en dash");
                row.Cells["Value"].Value = "Unspaced en dash";
                Find<Button>(editor, "btnOK").PerformClick();
                Assert.False(editor.HitError);
                // Only a setting changed, so the editor reports no change to the checks to
                // include.
                Assert.False(editor.IsChecksToIncludeChanged);
            }

            var check = CheckId.New(4);
            Assert.Equal(StyleId.New("UK English (Custom)"), renamed);
            // A second service over the same file shows the change reached the database rather
            // than only the first service's memory.
            var reopened = new StyleService(new StyleEventSqlLiteRepository(DbPath));
            Assert.Equal("Unspaced en dash", reopened.GetStyle(renamed).Map(s => s.Rules[check].Options.First().Value).IfNone(""));
            Assert.Equal("Spaced en dash", reopened.GetStyle(StyleId.New("UK English")).Map(s => s.Rules[check].Options.First().Value).IfNone(""));
        }

        [Fact]
        public void CleanupPresenterStoresTheChosenPreferenceKeyInEditableStylesOnly()
        {
            var service = new StyleService(new StyleEventSqlLiteRepository(DbPath));
            // An option keyed 7 with two preferences, 0 "Off" and 1 "On". Update with true stores
            // "1" under key "7" in the Cleanup rule.
            var option = new CheckOptionType(7, "RemoveDoubleSpace", Prelude.List(new CheckPreferenceType(0, "Off"), new CheckPreferenceType(1, "On")));

            Assert.True(new CleanupPresenter(service, StyleId.New("MyStyle")).Update(option, true).IsRight);
            Assert.Equal("1", service.GetStyle(StyleId.New("MyStyle")).Bind(s => s.Rules.Find(CheckTypes.Cleanup.Id))
                .Bind(r => r.Options.Find(o => o.Key == "7")).Map(o => o.Value).IfNone(""));
            // The built-in style is not editable, so the same update returns Left.
            Assert.True(new CleanupPresenter(service, StyleId.New("UK English")).Update(option, false).IsLeft);
        }
}
}
