/*
 * A Windows Forms dialog over the style library. The constructor builds the list, a box for a new
 * name and a column of buttons. Every button runs through Run, so an exception is logged, sets
 * HitError and closes the window with Abort. Library changes go to the style service as commands:
 * on success the list is rebuilt from the service with the affected style selected, and on refusal
 * the message is shown and nothing else changes. Making a style current always goes through
 * SetCurrentStyle. Callers read HitError and StyleChanged after the dialog closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanguageExt;
using TorvoTor.Controls.Forms;
using TorvoTor.Controls.Helpers;
using TorvoTor.DataTypes;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
using TorvoTor.PerfectIt.Styles;
using Combiner = TorvoTor.PerfectIt.Styles.StyleCombiner.Combiner;

namespace TorvoTor.PerfectIt.StyleSheetEditor
{
    /// <summary>
    /// The style library window: lists the styles the licence allows and lets the user make the
    /// chosen one current, create (from the user's default style), copy, rename and delete custom
    /// styles, edit a style in the <see cref="StyleSheetEditor"/>, import style files (.pft and
    /// .csv, each through its import/export service) and export a style (.pft) or the current
    /// check's rules of every style (.csv). Every change goes through <see cref="IStyleService"/>,
    /// which keeps it in the library.
    /// </summary>
    public class ManageStyles : Form
    {
        /// <summary>
        /// The constructor rejects a null style service or logger; the other dependencies either
        /// get defaults or are used as given.
        /// </summary>
        private readonly IStyleService styleService;
        private readonly ILoggerService logger;
        private readonly IFeaturesService featuresService;
        /// <summary>
        /// Passed to GetAvailableStyles, which decides which styles the list shows.
        /// </summary>
        private readonly StyleLocks styleLocks;
        private readonly Action showHelp;
        private readonly CheckType currentCheck;
        /// <summary>
        /// The style that New copies; it is also selected after a deletion.
        /// </summary>
        private readonly StyleId defaultMyStyle;
        /// <summary>
        /// This getter and the setter below are not used here; they are passed on to the style
        /// sheet editor.
        /// </summary>
        private readonly Func<bool> getShowAutosaveNotification;
        private readonly Action<bool> setShowAutosaveNotification;
        /// <summary>
        /// Import picks one of these two services by file extension; export always uses the .pft
        /// service.
        /// </summary>
        private readonly IStyleImportExportService pftImportExportService;
        private readonly IStyleImportExportService csvImportExportService;
        /// <summary>
        /// Called after every change of the current style.
        /// </summary>
        private readonly Action applyPreferredStyle;
        /// <summary>
        /// Wraps the edit action; the default simply runs it.
        /// </summary>
        private readonly Action<StyleDefinition, Action> guardStyleLocked;
        private readonly ListBox styleList;
        private readonly TextBox nameBox;
        /// <summary>
        /// The caller's current style. This window compares it with other styles by Name.
        /// </summary>
        private StyleId currentStyle;

        public ManageStyles(IStyleService styleService, ILoggerService logger, IFeaturesService featuresService, StyleLocks styleLocks,
            Action showHelp, CheckType currentCheck, StyleId currentStyle, StyleId defaultMyStyle,
            Func<bool> getShowAutosaveNotification, Action<bool> setShowAutosaveNotification,
            IStyleImportExportService pftImportExportService, IStyleImportExportService csvImportExportService,
            Lst<Combiner> styleCombiners, Func<Task> loadStyles, Action<WaitForm> monitorStyleUpgrade,
            Action applyPreferredStyle, Action<StyleDefinition, Action> guardStyleLocked)
        {
            this.styleService = styleService ?? throw new ArgumentNullException(nameof(styleService));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // May be null; only the window title reads it, through a null check.
            this.featuresService = featuresService;
            this.styleLocks = styleLocks;
            // Callbacks and ids get no-op or Empty defaults, so the code below can call and read
            // them without null checks.
            this.showHelp = showHelp ?? (() => { });
            this.currentCheck = currentCheck ?? CheckType.Empty;
            this.currentStyle = currentStyle ?? StyleId.Empty;
            this.defaultMyStyle = defaultMyStyle ?? StyleId.Empty;
            this.getShowAutosaveNotification = getShowAutosaveNotification;
            this.setShowAutosaveNotification = setShowAutosaveNotification;
            this.pftImportExportService = pftImportExportService;
            this.csvImportExportService = csvImportExportService;
            this.applyPreferredStyle = applyPreferredStyle ?? (() => { });
            this.guardStyleLocked = guardStyleLocked ?? ((style, action) => action());

            // With no features service, only the fixed part of the title remains.
            Text = (featuresService?.ApplicationName ?? string.Empty) + " Manage Styles";
            Size = new Size(520, 420);
            KeyPreview = true;

            styleList = new ListBox { Name = "lstStyles", Dock = DockStyle.Fill, IntegralHeight = false };
            // A double-click does the same as the Use button.
            styleList.DoubleClick += (s, e) => Run(UseSelected);

            var namePanel = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            nameBox = new TextBox { Name = "txtName", Dock = DockStyle.Fill };
            namePanel.Controls.Add(nameBox);
            namePanel.Controls.Add(new Label { Text = "New name:", Dock = DockStyle.Left, Width = 80, TextAlign = ContentAlignment.MiddleLeft });

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 150, FlowDirection = FlowDirection.TopDown };
            AddButton(buttons, "btnUse", "Use", UseSelected);
            AddButton(buttons, "btnEdit", "Edit...", EditSelected);
            // New copies defaultMyStyle under the typed name, while Copy does the same for the
            // selected style.
            AddButton(buttons, "btnNew", "New", () => CopyStyle(this.defaultMyStyle));
            AddButton(buttons, "btnCopy", "Copy", () => SelectedStyle.IfSome(CopyStyle));
            AddButton(buttons, "btnRename", "Rename", RenameSelected);
            AddButton(buttons, "btnDelete", "Delete", DeleteSelected);
            AddButton(buttons, "btnImport", "Import...", Import);
            AddButton(buttons, "btnExport", "Export...", Export);
            AddButton(buttons, "btnExportCsv", "Export check as CSV...", ExportCsv);
            AddButton(buttons, "btnHelp", "Help", this.showHelp);
            // Close does not go through Run. Its DialogResult of OK closes the form, and as
            // CancelButton it makes Esc close the form with OK too.
            var close = new Button { Name = "btnClose", Text = "Close", Width = 140, DialogResult = DialogResult.OK };
            buttons.Controls.Add(close);
            CancelButton = close;
            // F1 shows help, and marking the event handled stops it going further.
            HelpRequested += (s, e) => { this.showHelp(); e.Handled = true; };

            // Controls added later are docked first, so the buttons take the right edge, the name
            // panel takes the bottom of what is left and the list fills the rest.
            Controls.Add(styleList);
            Controls.Add(namePanel);
            Controls.Add(buttons);

            // The first fill selects the caller's current style.
            FillStyles(this.currentStyle);
        }

        /// <summary>Raised with <see cref="CurrentStyleChangedEventArgs"/> when the current style changes.</summary>
        public event EventHandler CurrentStyleChanged;

        /// <summary>True when the window met an error; the caller shows its error form.</summary>
        public bool HitError { get; private set; }

        /// <summary>True when the current style or its content changed.</summary>
        public bool StyleChanged { get; private set; }

        /// <summary>The back colour of the style sheet editor's header, when the editor is opened from here.</summary>
        public Color StyleSheetEditorLogoBackColor { get; set; }

        /// <summary>
        /// None when nothing is selected or when the selected item is not a StyleListItem.
        /// </summary>
        private Option<StyleId> SelectedStyle => Prelude.Optional(styleList.SelectedItem as StyleListItem).Map(i => i.StyleId);

        private void AddButton(Control panel, string name, string text, Action action)
        {
            var button = new Button { Name = name, Text = text, Width = 140 };
            // Every button click goes through Run.
            button.Click += (s, e) => Run(action);
            panel.Controls.Add(button);
        }

        /// <summary>Runs a button's action; an exception is logged and marks the window as failed.</summary>
        private void Run(Action action)
        {
            // On failure, setting DialogResult before Close makes ShowDialog return Abort to the
            // caller.
            try
            {
                action();
            }
            catch (Exception ex)
            {
                logger.LogDebug(ex);
                HitError = true;
                DialogResult = DialogResult.Abort;
                Close();
            }
        }

        private void FillStyles(StyleId select)
        {
            // The list is rebuilt from the service each time, so after any command it shows the
            // library's state.
            styleList.Items.Clear();
            foreach (var id in styleService.GetAvailableStyles(styleLocks, false, true))
                styleList.Items.Add(StyleListItem.New(id));

            // Items are matched by name. A missing name, such as a deleted style or null, selects
            // the first entry, and an empty list selects nothing (-1).
            var found = styleList.Items.Cast<StyleListItem>().ToList().FindIndex(i => i.StyleId.Name == select?.Name);
            styleList.SelectedIndex = found >= 0 ? found : (styleList.Items.Count > 0 ? 0 : -1);
        }

        private void SetCurrentStyle(StyleId styleId)
        {
            // The field is updated before the event is raised, and applyPreferredStyle runs last.
            currentStyle = styleId;
            StyleChanged = true;
            CurrentStyleChanged?.Invoke(this, new CurrentStyleChangedEventArgs(styleId));
            applyPreferredStyle();
        }

        private Option<StyleId> NewName()
        {
            // Surrounding spaces are dropped, so "  Report " gives "Report". A blank name shows a
            // message and gives None, so the caller does nothing.
            var name = nameBox.Text.Trim();
            if (name.Length == 0)
            {
                ShowFailure(Failure.New("Type a name for the style.", FailureType.UserError));
                return Prelude.None;
            }

            return StyleId.New(name);
        }

        /// <summary>Runs a library command; a refusal is shown, a success refills the list on the style it gives.</summary>
        private Option<StyleDefinition> Process(Func<IStyleService, StyleCommand> command) =>
            styleService.ProcessCommand(command(styleService)).Match(
                Right: style =>
                {
                    // The name box is cleared only on success, so after a refusal the typed name
                    // stays for correction.
                    nameBox.Text = string.Empty;
                    // Selects the style the command returned, such as the new copy or the renamed
                    // style.
                    FillStyles(style.Id);
                    return Prelude.Some(style);
                },
                Left: failure =>
                {
                    ShowFailure(failure);
                    return Prelude.None;
                });

        private void ShowFailure(Failure failure) =>
            DialogHelper.ShowBox(this, failure.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.None);

        private void UseSelected() => SelectedStyle.IfSome(SetCurrentStyle);

        /// <summary>
        /// Nothing happens until a name is typed. Process has already refreshed the list, so its
        /// result is not needed here.
        /// </summary>
        private void CopyStyle(StyleId source) =>
            NewName().IfSome(target => Process(s => s.NewCopyStyleCommand(source, target)));

        private void RenameSelected() =>
            SelectedStyle.IfSome(source => NewName().IfSome(target =>
                Process(s => s.NewRenameStyleCommand(source, target)).IfSome(renamed =>
                {
                    // The current style moves to the new id only when the renamed style was
                    // current; the comparison uses names.
                    if (source.Name == currentStyle.Name)
                        SetCurrentStyle(renamed.Id);
                })));

        /// <summary>
        /// Deletes the chosen custom style. When it was the current style, the user's default
        /// style (or the first style left) becomes current.
        /// </summary>
        private void DeleteSelected() =>
            SelectedStyle.IfSome(styleId => styleService.ProcessCommand(styleService.NewDeleteStyleCommand(styleId)).Match(
                Right: _ =>
                {
                    // The list is rebuilt on the default style, or on the first entry when the
                    // default is not listed. When the deleted style was current, that selection
                    // becomes current. This path bypasses Process, so the name box keeps its text.
                    FillStyles(defaultMyStyle);
                    if (styleId.Name == currentStyle.Name)
                        SelectedStyle.IfSome(SetCurrentStyle);
                },
                Left: ShowFailure));

        /// <summary>
        /// The editor opens only for a style the service still returns, and only if
        /// guardStyleLocked runs the action.
        /// </summary>
        private void EditSelected() =>
            SelectedStyle.Bind(styleService.GetStyle).IfSome(style => guardStyleLocked(style, () =>
            {
                using (var editor = new StyleSheetEditor(styleService, logger, featuresService, showHelp, style.Id, defaultMyStyle,
                    EditorMode.StyleSheetEditor, getShowAutosaveNotification, setShowAutosaveNotification))
                {
                    editor.LogoBackColor = StyleSheetEditorLogoBackColor;
                    var edited = style.Id;
                    // Follows the editor's renames, so the list and the current style can move to
                    // the id the style was saved under.
                    editor.StyleNameChanged += (s, e) => edited = ((StyleNameChangedEventArgs)e).NewStyleId;

                    // Only a Yes or OK result counts as a change.
                    if (DialogHelper.IsYesOrOK(editor.ShowDialog(this)))
                    {
                        StyleChanged = true;
                        FillStyles(edited);
                        // Changes to the current style that went into a new custom copy make the copy current.
                        if (edited != style.Id && style.Id.Name == currentStyle.Name)
                            SetCurrentStyle(edited);
                    }

                    // OR-ing keeps an earlier error set, and the editor's error is merged whatever
                    // the dialog result was.
                    HitError |= editor.HitError;
                }
            }));

        private void Import()
        {
            using (var dialog = new OpenFileDialog { Filter = "Style files (*.pft)|*.pft|CSV files (*.csv)|*.csv" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;

                // Only a .csv extension, in any case, picks the CSV service; every other file goes
                // to the .pft service.
                var service = string.Equals(Path.GetExtension(dialog.FileName), ".csv", StringComparison.OrdinalIgnoreCase)
                    ? csvImportExportService
                    : pftImportExportService;

                service.ImportAndAdd(styleService, dialog.FileName).Match(
                    Right: styles =>
                    {
                        StyleChanged = true;
                        // Selects the first imported style, or stays on the current style when the
                        // import returned none.
                        FillStyles(styles.HeadOrNone().Map(s => s.Id).IfNone(currentStyle));
                    },
                    Left: ShowFailure);
            }
        }

        private void Export() =>
            SelectedStyle.Bind(styleService.GetStyle).IfSome(style =>
            {
                // The suggested file name is the style's name plus ".pft".
                using (var dialog = new SaveFileDialog { Filter = "Style files (*.pft)|*.pft", FileName = style.Id.Name + ".pft" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        pftImportExportService.Export(style, dialog.FileName).IfLeft(ShowFailure);
                }
            });

        private void ExportCsv()
        {
            // The suggested file name is the current check's name plus ".csv".
            using (var dialog = new SaveFileDialog { Filter = "CSV files (*.csv)|*.csv", FileName = currentCheck.Name.Value + ".csv" })
            {
                // The file is written only when the service builds the CSV; a failure is shown and
                // no file is created.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    styleService.PrepareStyleExportAsCsv(currentCheck).Match(
                        Right: csv => File.WriteAllText(dialog.FileName, csv),
                        Left: ShowFailure);
            }
        }
    }
}
