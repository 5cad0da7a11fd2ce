/*
 * Maps the names the task pane uses onto the items the designer already created, and creates the
 * remaining menu items as fields. Every field is built by one of two helpers: Item for plain
 * entries and Check for entries that toggle their tick when clicked. Field initialisers run before
 * any constructor body, so all the items exist when InitializeMenuItems adds them, separated into
 * groups, to the File, Tools, Help and new Check menus, and then puts the Check menu and two
 * labels on the strip. InitializeMenuItems uses the designer's drop-down buttons and MainStrip, so
 * it can only run once those have been created.
 */
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The menu items of the top menu that the task pane wires and updates. Items the designer
    /// already holds are reached under the pane's names (Settings is the options item, Help file
    /// the help item, Help_about the About item, Edit style sheets the style management); the
    /// rest are added to the menus here.
    /// </summary>
    public partial class TopMenu
    {
        /// <summary>
        /// These forward to the designer's items, so the pane and the designer are working on the
        /// same objects under two names.
        /// </summary>
        internal MainStripMenuItemEx menuOptions => FileSettingsItem;
        internal MainStripMenuItemEx menuHelp => HelpFileItem;
        internal MainStripMenuItemEx menuAbout => HelpAboutItem;
        internal MainStripMenuItemEx menuLaunchStyleManagement => ToolsEditStyleSheetItem;

        // File menu
        internal readonly MainStripMenuItemEx menuReset = Item("menuReset", "Reset");
        /// <summary>
        /// Each Name set here is what a lookup by name will find, and it can differ from the
        /// field's name.
        /// </summary>
        internal readonly MainStripMenuItemEx menuRefreshSettings = Item("menuRefreshSettings", "Refresh settings");
        internal readonly MainStripMenuItemEx menuExportDebug = Item("menuExportDebug", "Export debug information...");
        internal readonly MainStripMenuItemEx mnuList_file = Item("mnuList_file", "Lists");
        internal readonly MainStripMenuItemEx mnuPointsindent_file = Item("mnuPointsindent_file", "Points indent");
        internal readonly MainStripMenuItemEx mnuIndentoption_file = Item("mnuIndentoption_file", "Indent options");

        // Tools menu
        internal readonly MainStripMenuItemEx menuLaunchInSituQA = Item("menuLaunchInSituQA", "Check in place...");
        /// <summary>
        /// The Tools items are added after a separator, behind whatever the designer already put in
        /// that menu.
        /// </summary>
        internal readonly MainStripMenuItemEx menuLaunchSharedQA = Item("menuLaunchSharedQA", "Shared check...");
        internal readonly MainStripMenuItemEx menuLaunchPresetManagement = Item("menuLaunchPresetManagement", "Manage presets...");
        internal readonly MainStripMenuItemEx menuTaskPaneHorizontal = Item("menuTaskPaneHorizontal", "Horizontal task pane");
        internal readonly MainStripMenuItemEx menuTaskPaneVertical = Item("menuTaskPaneVertical", "Vertical task pane");
        internal readonly MainStripMenuItemEx SetPropertiesMenu = Item("SetPropertiesMenu", "Set properties...");
        internal readonly MainStripMenuItemEx RenameMenu = Item("RenameMenu", "Rename...");
        internal readonly MainStripMenuItemEx DeleteSelectedMenu = Item("DeleteSelectedMenu", "Delete selected");

        // Help menu
        internal readonly MainStripMenuItemEx menuDebug = Item("menuDebug", "Understanding the tests");

        // Check menu: moving between checks, running them, and the fix choices of the current one
        internal readonly MainStripDropDownButtonEx CheckDropDownButton = new MainStripDropDownButtonEx { Name = "Check_dropdown", Text = "Check" };
        /// <summary>
        /// The Check drop-down is built entirely in this file and has no designer items of its own.
        /// </summary>
        internal readonly MainStripMenuItemEx buttonPreviousCheck = Item("buttonPreviousCheck", "Previous check");
        internal readonly MainStripMenuItemEx buttonNextCheck = Item("buttonNextCheck", "Next check");
        internal readonly MainStripMenuItemEx buttonRunSubsystems = Item("buttonRunSubsystems", "Choose check");
        internal readonly MainStripMenuItemEx buttonRunReport = Item("buttonRunReport", "Run report");
        internal readonly MainStripMenuItemEx buttonBatchEditing = Item("buttonBatchEditing", "Fix group");
        internal readonly MainStripMenuItemEx buttonBatchEditingAll = Item("buttonBatchEditingAll", "Fix all");
        /// <summary>
        /// Check creates these with CheckOnClick, so a click flips their ticked state without any
        /// handler.
        /// </summary>
        internal readonly MainStripMenuItemEx chkFix = Check("chkFix", "Fix Automatically");
        internal readonly MainStripMenuItemEx chkMatchExtra = Check("chkMatchExtra", "Extra text");
        /// <summary>
        /// Has the same text as chkMatchExtra; only the Name and the field set the two apart.
        /// </summary>
        internal readonly MainStripMenuItemEx chkReverseExtra = Check("chkReverseExtra", "Extra text");
        /// <summary>
        /// These three start with empty text, and this field's Name is "fdf" rather than its field
        /// name.
        /// </summary>
        internal readonly MainStripMenuItemEx menuDefineAbbreviation = Check("fdf", string.Empty);
        internal readonly MainStripMenuItemEx fdg = Check("fdg", string.Empty);
        internal readonly MainStripMenuItemEx fdh = Check("fdh", string.Empty);

        // Teaching the style from the issue on screen (texts set when the menu opens)
        internal readonly MainStripMenuItemEx menuAlwaysPreferSecond = Item("menuAlwaysPreferSecond", "Always prefer");
        internal readonly MainStripMenuItemEx menuNeverFind = Item("menuNeverFind", "Never find");
        internal readonly MainStripMenuItemEx menuNeverFindEither = Item("menuNeverFindEither", "Never find either");

        // Labels on the strip
        internal readonly ToolStripLabel labelMainTreeView = new ToolStripLabel { Name = "labelMainTreeView" };
        /// <summary>
        /// Right alignment places this label at the far end of the strip, away from the menus.
        /// </summary>
        internal readonly ToolStripLabel DocumentNameLabel = new ToolStripLabel { Name = "DocumentNameLabel", Alignment = ToolStripItemAlignment.Right };

        /// <summary>
        /// A plain menu entry with the given name and text.
        /// </summary>
        private static MainStripMenuItemEx Item(string name, string text) => new MainStripMenuItemEx { Name = name, Text = text };

        /// <summary>
        /// Like Item, but the entry toggles its tick each time it is clicked.
        /// </summary>
        private static MainStripMenuItemEx Check(string name, string text) => new MainStripMenuItemEx { Name = name, Text = text, CheckOnClick = true };

        /// <summary>Puts the items above into the designer's menus.</summary>
        private void InitializeMenuItems()
        {
            // Each group starts with a separator, which sets the added items apart from the
            // designer's items in the same menu.
            FileDropDownButton.DropDownItems.AddRange(new ToolStripItem[]
            {
                new ToolStripSeparator(), menuReset, menuRefreshSettings, menuExportDebug,
                new ToolStripSeparator(), mnuList_file, mnuPointsindent_file, mnuIndentoption_file
            });
            ToolsDropDownButton.DropDownItems.AddRange(new ToolStripItem[]
            {
                new ToolStripSeparator(), menuLaunchInSituQA, menuLaunchSharedQA, menuLaunchPresetManagement,
                new ToolStripSeparator(), menuTaskPaneHorizontal, menuTaskPaneVertical,
                new ToolStripSeparator(), SetPropertiesMenu, RenameMenu, DeleteSelectedMenu
            });
            HelpDropDownButton.DropDownItems.Add(menuDebug);
            // Separators split this menu into navigation and runs, batch fixes, toggles, and
            // teaching the style.
            CheckDropDownButton.DropDownItems.AddRange(new ToolStripItem[]
            {
                buttonPreviousCheck, buttonNextCheck, buttonRunSubsystems, buttonRunReport,
                new ToolStripSeparator(), buttonBatchEditing, buttonBatchEditingAll,
                new ToolStripSeparator(), chkFix, chkMatchExtra, chkReverseExtra, menuDefineAbbreviation, fdg, fdh,
                new ToolStripSeparator(), menuAlwaysPreferSecond, menuNeverFind, menuNeverFindEither
            });
            // Puts Check third on the strip; the strip must already hold at least two items, or
            // Insert throws.
            MainStrip.Items.Insert(2, CheckDropDownButton);
            // Both labels go at the end of the strip, after every menu.
            MainStrip.Items.Add(labelMainTreeView);
            MainStrip.Items.Add(DocumentNameLabel);
        }
    }
}
