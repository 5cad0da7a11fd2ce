/*
 * Builds the module's Word interface and event wiring in one pass:
 * InitializeAddInExpressComponents creates every component into the shared components container,
 * configures the dockable task pane through its manager, assembles a PerfectIt tab of four groups
 * plus a separate global group, and hooks Word and module events to handlers in AddinModule.cs.
 * The AddinModule constructor calls it before touching any control, then overwrites the tab,
 * global group, check group and add-in names with the versioned name and assigns button glyphs.
 * The style controls and the task pane start disabled until StartPerfectItButton enables them.
 */
#pragma warning disable 1591

namespace PerfectIt
{
    partial class AddinModule
    {
        /// <summary>
        /// Required by the Visual Studio Add-in Module Designer support
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Add-in Express automatic code

        // Required by Designer
        public AddinExpress.MSO.ADXRibbonTab PerfectItOwnRibbon;
        /// <summary>
        /// These fields are set only by InitializeAddInExpressComponents, so any code in
        /// AddinModule.cs that reads them before the constructor has run that method sees null.
        /// </summary>
        private AddinExpress.MSO.ADXRibbonGroup perfectItCheckGroup;
        private AddinExpress.MSO.ADXRibbonButton buttonStart;
        private AddinExpress.MSO.ADXRibbonButton buttonGettingStarted;
        private AddinExpress.MSO.ADXRibbonButton buttonChecks;
        private AddinExpress.MSO.ADXRibbonButton buttonAbout;
        private AddinExpress.MSO.ADXRibbonGroup perfectItGeneralGroup;
        private AddinExpress.MSO.ADXRibbonButton buttonSummary;
        private AddinExpress.MSO.ADXRibbonButton buttonCompile;
        private AddinExpress.MSO.ADXRibbonButton buttonTable;
        private AddinExpress.MSO.ADXRibbonGroup perfectItStyleGroup;
        private AddinExpress.MSO.ADXRibbonDropDown perfectItStyleDropdown;
        private AddinExpress.MSO.ADXRibbonButton buttonEditStyleSheet;
        private AddinExpress.MSO.ADXRibbonGroup perfectItHelpGroup;
        private AddinExpress.MSO.ADXRibbonButton buttonStartPerfectItStartupPage;
        private AddinExpress.MSO.ADXRibbonButton buttonUsingPerfectIt;
        private AddinExpress.MSO.ADXRibbonButton buttonAboutPerfectIt;
        private AddinExpress.MSO.ADXRibbonButton buttonManageStyles;
        private AddinExpress.MSO.ADXRibbonButton buttonSections;
        /// <summary>
        /// The manager owns the task pane item below, and FindPaneForActiveDocumentByName and
        /// FindPaneForOldDocumentByName walk its Items and each item's TaskPaneInstances to match
        /// panes to documents by window handle and name.
        /// </summary>
        private AddinExpress.WD.ADXWordTaskPanesManager perfectItTaskPanesManager;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem perfectItTaskPane;
        private AddinExpress.MSO.ADXRibbonGroup globalGroup;
        private AddinExpress.MSO.ADXKeyboardShortcut buttonKeyTaskpane;
        private AddinExpress.MSO.ADXRibbonButton GlobalTaskpaneButton;
        private AddinExpress.MSO.ADXWordAppEvents wordEvents;
        private AddinExpress.MSO.ADXRibbonButton buttonActivate;

        /// <summary>
        /// Required by designer support - do not modify
        /// the following method
        /// </summary>
        private void InitializeAddInExpressComponents()
        {
            // The container is created before any component because each constructor below is
            // passed it, and Dispose(bool) later disposes them all through components.Dispose().
            this.components = new System.ComponentModel.Container();
            this.perfectItTaskPanesManager = new AddinExpress.WD.ADXWordTaskPanesManager(this.components);
            this.perfectItTaskPane = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this.globalGroup = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.GlobalTaskpaneButton = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.buttonKeyTaskpane = new AddinExpress.MSO.ADXKeyboardShortcut(this.components);
            this.wordEvents = new AddinExpress.MSO.ADXWordAppEvents(this.components);
            this.PerfectItOwnRibbon = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.perfectItCheckGroup = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.buttonStart = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.perfectItGeneralGroup = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.buttonSummary = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.buttonCompile = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.buttonTable = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.perfectItStyleGroup = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.buttonManageStyles = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.perfectItStyleDropdown = new AddinExpress.MSO.ADXRibbonDropDown(this.components);
            this.buttonEditStyleSheet = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.buttonSections = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.perfectItHelpGroup = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.buttonStartPerfectItStartupPage = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.buttonUsingPerfectIt = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.buttonAboutPerfectIt = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.buttonActivate = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.buttonGettingStarted = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.buttonChecks = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.buttonAbout = new AddinExpress.MSO.ADXRibbonButton(this.components);
            // 
            // perfectItTaskPanesManager
            // 
            this.perfectItTaskPanesManager.Items.Add(this.perfectItTaskPane);
            // Both handlers for this manager are in AddinModule.cs: the before-create one has an
            // empty body, while ADXError logs the exception as critical and shows the error form.
            this.perfectItTaskPanesManager.ADXBeforeTaskPaneInstanceCreate += this.perfectItTaskPanesManager_ADXBeforeTaskPaneInstanceCreate;
            this.perfectItTaskPanesManager.ADXError += this.AddinModule_ADXError_wrd;
            this.perfectItTaskPanesManager.SetOwner(this);
            // 
            // perfectItTaskPane
            // 
            this.perfectItTaskPane.AllowedDropPositions = AddinExpress.WD.ADXWordAllowedDropPositions.Top | AddinExpress.WD.ADXWordAllowedDropPositions.Right | AddinExpress.WD.ADXWordAllowedDropPositions.Bottom;
            this.perfectItTaskPane.AlwaysShowHeader = true;
            this.perfectItTaskPane.CloseButton = true;
            // The pane starts disabled. StartPerfectItButton sets Enabled to true, calls
            // ShowTaskPane and then minimizes the current instance's region, so no pane appears
            // before the user starts the add-in.
            this.perfectItTaskPane.Enabled = false;
            this.perfectItTaskPane.IsDragDropAllowed = true;
            this.perfectItTaskPane.Position = AddinExpress.WD.ADXWordTaskPanePosition.Dockable;
            this.perfectItTaskPane.RestoreFromMinimizedState = true;
            this.perfectItTaskPane.SplitterSize = 6;
            // The manager creates panes from this class name, and AddinModule casts
            // CurrentTaskPaneInstance to PerfectItTaskPane in several places, so renaming that
            // class requires changing this string to match.
            this.perfectItTaskPane.TaskPaneClassName = "PerfectIt.PerfectItTaskPane";
            // 
            // globalGroup
            // 
            this.globalGroup.Caption = "PerfectIt";
            // The caption set above is replaced in the AddinModule constructor by
            // VersionHelper.NameWithShortVersion, as are the captions of PerfectItOwnRibbon and
            // perfectItCheckGroup.
            this.globalGroup.Controls.Add(this.GlobalTaskpaneButton);
            // Office rejects ribbon markup with duplicate control Ids, so this Id and every Id
            // below must stay unique across the ribbon.
            this.globalGroup.Id = "id_GlobalRibbonGroup_385691220";
            this.globalGroup.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.globalGroup.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // GlobalTaskpaneButton
            // 
            this.GlobalTaskpaneButton.Caption = "Start";
            this.GlobalTaskpaneButton.Id = "id_GlobalTaskpaneButton_576064681";
            this.GlobalTaskpaneButton.ImageTransparentColor = System.Drawing.Color.Chartreuse;
            this.GlobalTaskpaneButton.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.GlobalTaskpaneButton.ShowCaption = false;
            this.GlobalTaskpaneButton.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            // This does the same as buttonStart: both click handlers call StartPerfectIt, which
            // starts the components, shows the pane for the active document and fills the style
            // dropdown.
            this.GlobalTaskpaneButton.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.globalTaskpaneButton_OnClick);
            // 
            // wordEvents
            // 
            this.wordEvents.DocumentBeforeClose += this.ThisWord_DocumentBeforeClose;
            // Of the four Word events wired here, only DocumentBeforeClose has a body. While
            // styles are upgrading or updating it cancels the close and shows a progress form; the
            // other three handlers are empty.
            this.wordEvents.DocumentOpen += this.ThisWord_DocumentOpen;
            this.wordEvents.NewDocument += this.ThisWord_NewDocument;
            this.wordEvents.ProtectedViewWindowOpen += this.wordEvents_ProtectedViewWindowOpen;
            // 
            // PerfectItOwnRibbon
            // 
            this.PerfectItOwnRibbon.Caption = "PerfectIt";
            // Groups appear on the tab in the order they are added here, so reordering these lines
            // reorders the tab.
            this.PerfectItOwnRibbon.Controls.Add(this.perfectItCheckGroup);
            this.PerfectItOwnRibbon.Controls.Add(this.perfectItGeneralGroup);
            this.PerfectItOwnRibbon.Controls.Add(this.perfectItStyleGroup);
            this.PerfectItOwnRibbon.Controls.Add(this.perfectItHelpGroup);
            this.PerfectItOwnRibbon.Id = "id_ownRibbonTab_385691220";
            this.PerfectItOwnRibbon.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // perfectItCheckGroup
            // 
            this.perfectItCheckGroup.Caption = "PerfectIt";
            this.perfectItCheckGroup.Controls.Add(this.buttonStart);
            this.perfectItCheckGroup.Id = "startGroup";
            this.perfectItCheckGroup.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.perfectItCheckGroup.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // buttonStart
            // 
            this.buttonStart.Caption = "Start";
            this.buttonStart.Id = "StartButtonId";
            this.buttonStart.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonStart.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // With its caption hidden, the large button is identified only by its image, which
            // SetRibbonImages assigns from ToolbarImages after this method returns.
            this.buttonStart.ShowCaption = false;
            this.buttonStart.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.buttonStart.OnClick += this.buttonStart_OnClick;
            // 
            // perfectItGeneralGroup
            // 
            this.perfectItGeneralGroup.Caption = "General";
            // Each General button first clears PerfectItStarted and then calls ManageRibbonState.
            // If no pane is visible, that call starts PerfectIt and retries itself. For example, a
            // Summary click with the pane closed runs StartPerfectIt, sets the flag and recurses
            // one time at most.
            this.perfectItGeneralGroup.Controls.Add(this.buttonSummary);
            this.perfectItGeneralGroup.Controls.Add(this.buttonCompile);
            this.perfectItGeneralGroup.Controls.Add(this.buttonTable);
            this.perfectItGeneralGroup.Id = "OtherId";
            this.perfectItGeneralGroup.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.perfectItGeneralGroup.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // buttonSummary
            // 
            this.buttonSummary.Caption = "Save Summary of Errors";
            this.buttonSummary.Id = "SummaryId";
            this.buttonSummary.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonSummary.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.buttonSummary.OnClick += this.buttonSummary_OnClick;
            // 
            // buttonCompile
            // 
            this.buttonCompile.Caption = "List All Comments";
            this.buttonCompile.Id = "CompileId";
            this.buttonCompile.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonCompile.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.buttonCompile.OnClick += this.buttonCompile_OnClick;
            // 
            // buttonTable
            // 
            this.buttonTable.Caption = "Table of Terms";
            this.buttonTable.Id = "TableId";
            this.buttonTable.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonTable.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.buttonTable.OnClick += this.buttonTable_OnClick;
            // 
            // perfectItStyleGroup
            // 
            this.perfectItStyleGroup.Caption = "Style";
            // ProcessStyleDropDownCommand finds this group by comparing its caption with "Style"
            // and finds the dropdown by its runtime type name. Changing this group's caption or
            // replacing the dropdown type therefore stops style list updates.
            this.perfectItStyleGroup.Controls.Add(this.buttonManageStyles);
            this.perfectItStyleGroup.Controls.Add(this.perfectItStyleDropdown);
            this.perfectItStyleGroup.Controls.Add(this.buttonEditStyleSheet);
            this.perfectItStyleGroup.Controls.Add(this.buttonSections);
            this.perfectItStyleGroup.Id = "StyleId";
            this.perfectItStyleGroup.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.perfectItStyleGroup.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // buttonManageStyles
            // 
            this.buttonManageStyles.Caption = "Manage Styles";
            this.buttonManageStyles.Id = "ManageStylesId";
            this.buttonManageStyles.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonManageStyles.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.buttonManageStyles.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.buttonManageStyles.OnClick += this.buttonManageStyles_OnClick;
            // 
            // perfectItStyleDropdown
            // 
            this.perfectItStyleDropdown.Caption = "Choose Style:";
            // The dropdown is disabled at load, like the Edit StyleSheet and Choose Section
            // buttons. StartPerfectItButton enables all three, and ManageRibbonState later
            // disables the two buttons again whenever the current style is read-only.
            this.perfectItStyleDropdown.Enabled = false;
            this.perfectItStyleDropdown.Id = "250";
            this.perfectItStyleDropdown.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.perfectItStyleDropdown.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // GetSelectedStyle compares each item's Id with SelectedItemId and returns
            // StyleId.Empty when no item matches, for instance when the dropdown has no items yet.
            this.perfectItStyleDropdown.SelectedItemId = "82bb34f5-8188-45b3-bf47-38c4ac1869f2";
            // Office sizes the dropdown to fit this string rather than its items, so the number of
            // characters sets the control's width.
            this.perfectItStyleDropdown.SizeString = "#######################";
            // The handler reads the item at itemIndex and passes its Tag2, cast to StyleListItem,
            // to ManageRibbonState with SelectDropdown. The change reaches a task pane only if one
            // is visible.
            this.perfectItStyleDropdown.OnAction += this.perfectItStyleDropdown_OnAction;
            // 
            // buttonEditStyleSheet
            // 
            this.buttonEditStyleSheet.Caption = "Edit StyleSheet";
            this.buttonEditStyleSheet.Enabled = false;
            this.buttonEditStyleSheet.Id = "ManageStyleSheetId";
            this.buttonEditStyleSheet.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonEditStyleSheet.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.buttonEditStyleSheet.OnClick += this.buttonEditStyleSheet_OnClick;
            // 
            // buttonSections
            // 
            this.buttonSections.Caption = "Choose Section";
            this.buttonSections.Enabled = false;
            this.buttonSections.Id = "SectionsId";
            this.buttonSections.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonSections.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.buttonSections.OnClick += this.buttonSections_OnClick;
            // 
            // perfectItHelpGroup
            // 
            this.perfectItHelpGroup.Caption = StringResources.GetString(564406937);
            this.perfectItHelpGroup.Controls.Add(this.buttonStartPerfectItStartupPage);
            this.perfectItHelpGroup.Controls.Add(this.buttonUsingPerfectIt);
            // Controls are added in this order, so Activate sits before About in the group even
            // though it is configured after it below.
            this.perfectItHelpGroup.Controls.Add(this.buttonActivate);
            this.perfectItHelpGroup.Controls.Add(this.buttonAboutPerfectIt);
            this.perfectItHelpGroup.Id = StringResources.GetString(564406930);
            this.perfectItHelpGroup.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.perfectItHelpGroup.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // buttonStartPerfectItStartupPage
            // 
            this.buttonStartPerfectItStartupPage.Caption = "Show PerfectIt Start Page";
            this.buttonStartPerfectItStartupPage.Id = "ShowStartPageButtonId";
            this.buttonStartPerfectItStartupPage.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonStartPerfectItStartupPage.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.buttonStartPerfectItStartupPage.OnClick += this.buttonStartPerfectItStartupPage_OnClick;
            // 
            // buttonUsingPerfectIt
            // 
            this.buttonUsingPerfectIt.Caption = StringResources.GetString(564407063);
            this.buttonUsingPerfectIt.Id = StringResources.GetString(564407293);
            this.buttonUsingPerfectIt.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonUsingPerfectIt.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.buttonUsingPerfectIt.OnClick += this.buttonUsingPerfectIt_OnClick;
            // 
            // buttonAboutPerfectIt
            // 
            this.buttonAboutPerfectIt.Caption = StringResources.GetString(564407234);
            this.buttonAboutPerfectIt.Id = StringResources.GetString(564407230);
            this.buttonAboutPerfectIt.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonAboutPerfectIt.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.buttonAboutPerfectIt.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.buttonAboutPerfectIt.OnClick += this.buttonAboutPerfectIt_OnClick;
            // 
            // buttonActivate
            // 
            this.buttonActivate.Caption = StringResources.GetString(564397843);
            this.buttonActivate.Id = StringResources.GetString(564407175);
            this.buttonActivate.ImageTransparentColor = System.Drawing.Color.LightGray;
            this.buttonActivate.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // Activation goes through RibbonFunctions.ActivatePerfectIt with the style currently
            // chosen in the dropdown. On success it creates the log file and reloads a visible
            // task pane; on failure it shows the error form.
            this.buttonActivate.OnClick += this.buttonActivate_OnClick;
            // 
            // buttonGettingStarted
            // 
            this.buttonGettingStarted.Id = "GettingStartedId";
            this.buttonGettingStarted.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.buttonGettingStarted.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // buttonChecks
            // 
            this.buttonChecks.Id = "ChecksId";
            this.buttonChecks.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.buttonChecks.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // buttonAbout
            // 
            this.buttonAbout.Id = "AboutId";
            this.buttonAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.buttonAbout.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // AddinModule
            // 
            this.AddinName = "PerfectIt";
            // This lets the module receive keystrokes for the OnKeyDown handler wired below.
            this.HandleShortcuts = true;
            // AddinModule_AddinInitialize_wrd sets this back to false when the add-in initializes.
            this.RegisterForAllUsers = true;
            // Word is the only host, which is why WordApp can cast HostApplication to the Word
            // application interface.
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
            // The initialize handler captures the UI dispatcher before it starts the background
            // style load. That order matters because LoadEssentialsAfterLoadingStyles and
            // LoadRemainingComponentsAfterFinishingLoadingStyles call _UiDispatcher.Invoke.
            this.AddinInitialize += this.AddinModule_AddinInitialize_wrd;
            // Startup completion installs the call-window hook once and creates the async
            // dispatcher. Shutdown disposes both and sets the fields to null, after which
            // PostAsyncCallback does nothing.
            this.AddinStartupComplete += this.AddinModule_AddinStartupComplete_wrd;
            this.AddinBeginShutdown += this.AddinModule_AddinBeginShutdown_wrd;
            // Module-level errors come here, while task pane manager errors go to the separate
            // handler wired earlier; both log a critical entry and show the same error form.
            this.OnError += this.AddinModule_ADXError;
            // F6 without Ctrl or Shift toggles keyboard navigation while the pane is visible.
            // During navigation, Escape ends it and other keys are forwarded to the pane;
            // navigation also ends when forwarding returns false.
            this.OnKeyDown += this.AddinModule_OnKeyDown;
            // The pane and ribbon creation handlers wired here either have empty bodies or only
            // write a startup log entry, which is written only when a Trace.Enable file exists in
            // the local folder.
            this.OnTaskPaneBeforeCreate += this.AddinModule_OnTaskPaneBeforeCreate_wrd;
            this.OnTaskPaneAfterCreate += this.AddinModule_OnTaskPaneAfterCreate_wrd;
            this.OnTaskPaneBeforeShow += this.AddinModule_OnTaskPaneBeforeShow_wrd;
            this.OnRibbonBeforeCreate += this.AddinModule_OnRibbonBeforeCreate_wrd;
        }

        #endregion
    }
}
#pragma warning restore 1591
