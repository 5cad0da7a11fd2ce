using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanguageExt;
using TorvoTor.Controls.Helpers;
using TorvoTor.DataTypes;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
using TorvoTor.PerfectIt.StyleSheetEditor.Presenters;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;

namespace TorvoTor.PerfectIt.StyleSheetEditor
{
    /// <summary>
    /// The style sheet editor: lists the settings of a style's rules (each check's options,
    /// custom options and fine tunings) and saves the values the user changed into the
    /// style through <see cref="IStyleService"/>, so the next check reads them. A read-only
    /// (built-in) style is not changed in place: its changes go into its custom style (made by
    /// <see cref="StyleCustomizationPreparer"/>), which <see cref="StyleNameChanged"/> announces.
    /// </summary>
    public class StyleSheetEditor : Form
    {
        /// <summary>The kinds of setting a grid row stands for.</summary>
        private enum SettingKind
        {
            Option,
            CustomOption,
            FineTuning,
            Section
        }

        /// <summary>What a grid row edits: the setting's check, kind, key and unique id, and its value when shown.</summary>
        private sealed class SettingRow
        {
            public CheckId CheckId;
            public SettingKind Kind;
            public StyleKey Key;
            public int UniqueId;
            public string Original;

            public bool IsFor(StyleKey key, int uniqueId) => UniqueId != 0 ? uniqueId == UniqueId : key == Key;
        }

        /// <summary>The global settings that choose the sections of a document the checks skip.</summary>
        private static readonly string[] SectionKeys =
        {
            StyleGlobalSettingExtensions.IgnoreFootnotes, StyleGlobalSettingExtensions.IgnoreReferences, StyleGlobalSettingExtensions.IgnoreItalics,
            StyleGlobalSettingExtensions.IgnoreDoNotCheckSpelling, StyleGlobalSettingExtensions.StyleToIgnore
        };

        private static readonly string[] KindNames = { "Option", "Custom option", "Fine tuning", "Section" };

        private readonly IStyleService styleService;
        private readonly ILoggerService logger;
        private readonly Action showHelp;
        private readonly Func<bool> getShowAutosaveNotification;
        private readonly Action<bool> setShowAutosaveNotification;
        private readonly Panel logoPanel;
        private readonly Label styleLabel;
        private readonly DataGridView grid;
        private readonly EditorMode mode;
        private StyleDefinition style;

        public StyleSheetEditor(IStyleService styleService, ILoggerService logger, IFeaturesService featuresService, Action showHelp,
            StyleId currentStyle, StyleId defaultMyStyle, EditorMode mode, Func<bool> getShowAutosaveNotification,
            Action<bool> setShowAutosaveNotification)
        {
            this.styleService = styleService ?? throw new ArgumentNullException(nameof(styleService));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.showHelp = showHelp ?? (() => { });
            this.getShowAutosaveNotification = getShowAutosaveNotification ?? (() => false);
            this.setShowAutosaveNotification = setShowAutosaveNotification ?? (_ => { });
            this.mode = mode;

            // With no current style the editor opens on the user's own default style.
            style = styleService.GetStyle(currentStyle).IfNone(() => styleService.GetStyle(defaultMyStyle).IfNone(StyleDefinition.Empty));

            Text = (featuresService?.ApplicationName ?? string.Empty) + " Style Sheet Editor";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(760, 520);
            KeyPreview = true;

            logoPanel = new Panel { Dock = DockStyle.Top, Height = 36 };
            styleLabel = new Label { Name = "lblStyle", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(Font, FontStyle.Bold) };
            logoPanel.Controls.Add(styleLabel);

            grid = new DataGridView
            {
                Name = "gridSettings",
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add("Check", "Check");
            grid.Columns.Add("Kind", "Kind");
            grid.Columns.Add("Setting", "Setting");
            grid.Columns.Add("Value", "Value");
            foreach (DataGridViewColumn column in grid.Columns)
                column.ReadOnly = column.Name != "Value";

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Name = "btnOK", Text = "OK" };
            var help = new Button { Name = "btnHelp", Text = "Help" };
            ok.Click += (s, e) => SaveAndClose();
            help.Click += (s, e) => this.showHelp();
            HelpRequested += (s, e) => { this.showHelp(); e.Handled = true; };
            buttons.Controls.AddRange(new Control[] { cancel, ok, help });
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(grid);
            Controls.Add(logoPanel);
            Controls.Add(buttons);

            FillGrid();
        }

        /// <summary>Raised when the changes went into another style (<see cref="StyleNameChangedEventArgs"/>).</summary>
        public event EventHandler StyleNameChanged;

        /// <summary>True when the editor met an error; the caller shows its error form.</summary>
        public bool HitError { get; private set; }

        /// <summary>
        /// True when the saved changes include a change to the checks to include: a fine tuning
        /// that names a check.
        /// </summary>
        public bool IsChecksToIncludeChanged { get; private set; }

        /// <summary>The colour behind the style's name at the top, matching the pane.</summary>
        public Color LogoBackColor
        {
            set => logoPanel.BackColor = value;
        }

        private void FillGrid()
        {
            styleLabel.Text = style.Id.Name;
            grid.Rows.Clear();

            // Opened to choose the sections (EditorMode.Edit), the editor lists first the style's
            // settings for every check that name the parts of a document the checks skip.
            if (mode == EditorMode.Edit)
                foreach (var key in SectionKeys)
                    AddRow("Sections", new SettingRow { Kind = SettingKind.Section, Key = key, Original = style.GlobalSettings.Get(key).IfNone(string.Empty) });

            foreach (var rules in style.Rules.Values.OrderBy(r => r.CheckId.ToInt()))
            {
                var checkName = CheckTypes.GetById(rules.CheckId).Map(c => c.DisplayName.Value).IfNone(rules.CheckId.Value);

                foreach (var option in rules.Options)
                    AddRow(checkName, new SettingRow { CheckId = rules.CheckId, Kind = SettingKind.Option, Key = option.Key, UniqueId = option.UniqueId, Original = option.Value });
                foreach (var option in rules.CustomOptions)
                    AddRow(checkName, new SettingRow { CheckId = rules.CheckId, Kind = SettingKind.CustomOption, Key = option.Key, UniqueId = option.UniqueId, Original = option.Value });
                foreach (var fineTuning in rules.FineTuning)
                    AddRow(checkName, new SettingRow { CheckId = rules.CheckId, Kind = SettingKind.FineTuning, Key = fineTuning.Key, UniqueId = fineTuning.UniqueId, Original = fineTuning.Value });
            }
        }

        private void AddRow(string checkName, SettingRow row)
        {
            var index = grid.Rows.Add(checkName, KindNames[(int)row.Kind], row.Key.Value, row.Original);
            grid.Rows[index].Tag = row;
        }

        private void SaveAndClose()
        {
            try
            {
                grid.EndEdit();

                Save().Match(
                    Right: saved =>
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    },
                    Left: failure => DialogHelper.ShowBox(this, failure.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.None));
            }
            catch (Exception ex)
            {
                logger.LogDebug(ex);
                HitError = true;
                DialogResult = DialogResult.Abort;
                Close();
            }
        }

        /// <summary>
        /// Writes the changed values into the style (the custom style of a read-only one) and
        /// keeps it in the library. Nothing changed leaves the library as it is.
        /// </summary>
        private Either<Failure, StyleDefinition> Save()
        {
            var changes = grid.Rows.Cast<DataGridViewRow>()
                .Select(r => (Row: (SettingRow)r.Tag, Value: Convert.ToString(r.Cells["Value"].Value) ?? string.Empty))
                .Where(c => c.Value != c.Row.Original)
                .ToList();

            if (changes.Count == 0)
                return style;

            // A read-only style takes no change in place: the changes go into its custom style.
            var target = styleService.GetStyleAsEither(style.Id)
                .Bind(latest => new StyleCustomizationPreparer(styleService, StyleId.Empty).Prepare(latest))
                .Map(state => state.GetStyle());

            var saved = target.Bind(t => styleService.ProcessCommand(styleService.NewReplaceStyleCommand(
                t.With(GlobalSettings: changes.Where(c => c.Row.Kind == SettingKind.Section).Aggregate(t.GlobalSettings, (g, c) => g.Set(c.Row.Key, c.Value)),
                    Rules: changes.Where(c => c.Row.Kind != SettingKind.Section).Aggregate(t.Rules, (rules, c) => rules.Find(c.Row.CheckId)
                    .Map(r => rules.AddOrUpdate(Change(r, c.Row, c.Value)))
                    .IfNone(rules))))));

            saved.IfRight(s =>
            {
                IsChecksToIncludeChanged = changes.Any(c => c.Row.Kind == SettingKind.FineTuning && CheckTypes.GetByDisplayName(c.Row.Key.Value).IsSome);
                if (s.Id != style.Id)
                    StyleNameChanged?.Invoke(this, new StyleNameChangedEventArgs(s.Id));
                style = s;
                NotifyAutosave();
            });

            return saved;
        }

        private static StyleRules Change(StyleRules rules, SettingRow row, string value) =>
            row.Kind switch
            {
                SettingKind.Option => rules.With(Options: rules.Options.Map(o => row.IsFor(o.Key, o.UniqueId) ? o.With(Value: value) : o)),
                SettingKind.CustomOption => rules.With(CustomOptions: rules.CustomOptions.Map(o => row.IsFor(o.Key, o.UniqueId) ? o.With(Value: value) : o)),
                _ => rules.With(FineTuning: rules.FineTuning.Map(f => row.IsFor(f.Key, f.UniqueId) ? f.With(Value: value) : f))
            };

        /// <summary>
        /// Tells the user the change was saved, while the preference asks for it; answering No
        /// turns the notice off.
        /// </summary>
        private void NotifyAutosave()
        {
            if (!getShowAutosaveNotification())
                return;

            var answer = DialogHelper.ShowBox(this,
                "Your changes were saved in the style '" + style.Id.Name + "'. Show this notice again?",
                Text, MessageBoxButtons.YesNo, MessageBoxIcon.None);
            if (answer == DialogResult.No)
                setShowAutosaveNotification(false);
        }
    }
}
