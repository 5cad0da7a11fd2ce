/*
 * Keeps the chosen style in step across Model.CurrentStyle, the start-buttons dropdown, the ribbon
 * and saved preferences, and handles the pane's show, close, link and help events. Both selection
 * paths, the dropdown event and a change from the host, set the model, notify the ribbon, persist
 * with SavePreferences and then refresh the start-screen images. Editing settings passes a licence
 * guard and runs a unique-id transform, and opens the modal style sheet editor only if that
 * transform succeeds. DocName caches the document under test in Model.docTesting and fetches
 * Word's active document again when the cached COM object fails.
 */
using PerfectIt.TaskPaneUI;

namespace PerfectIt {
	#pragma warning disable IDE1006

	using AddinExpress.WD;
	using TorvoTor.Controls;
	using TorvoTor.Controls.DPIHelpers;
	using TorvoTor.Controls.Helpers;
	using TorvoTor.Logging;
	using TorvoTor.Logging.NLog.Tracer.Adapters;
	using TorvoTor.PerfectIt.Checks;
	using TorvoTor.PerfectIt.Core;
	using TorvoTor.PerfectIt.DataTypes.Checks;
	using TorvoTor.PerfectIt.DataTypes.Styles;
	using TorvoTor.PerfectIt.Gather;
	using TorvoTor.PerfectIt.Interop.Word;
	using TorvoTor.PerfectIt.StyleSheetEditor;
	using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
	using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
	using TorvoTor.PerfectIt.StyleSheetEditor.Helpers;
	using TorvoTor.PerfectIt.Styles.Helpers;
	using LanguageExt;
	using PerfectIt.Configuration;
	using PerfectIt.Helpers;
	using PerfectIt.Licensing;
	using PerfectIt.Models;
	using PerfectIt.Preferences;
	using PerfectIt.Styles;
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using static TorvoTor.Controls.DPIHelpers.DpiHelper;
	using Application = TorvoTor.PerfectIt.Interop.Word.Application;
	using Environment = System.Environment;
	using FileHelper = PerfectIt.Helpers.FileHelper;

	#pragma warning restore IDE1006

	public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost {

    /// <summary>
    /// While the upgrade helper reports Upgrading or Updating, the dropdown shows a status message
    /// and is disabled, and item is not read. Any other status shows the item's text and enables
    /// the dropdown again.
    /// </summary>
    void UpdateStyleDropDownText(StyleListItem item) {
      switch(StyleUpgradeHelper.Status) {
        case StyleUpgradeHelper.StyleServiceStatus.Upgrading: {
          EnsureStartButtonsPane().StyleNames.Text=StyleListTexts.ThePerfectItStyleSheetToolIsCurrentlyUpgradingYourStyleSheet;
          EnsureStartButtonsPane().StyleNames.Enabled=false;

          break;
        }

        case StyleUpgradeHelper.StyleServiceStatus.Updating: {
          EnsureStartButtonsPane().StyleNames.Text=StyleListTexts.CheckingForUpdates;
          EnsureStartButtonsPane().StyleNames.Enabled=false;

          break;
        }

        default: {
          EnsureStartButtonsPane().StyleNames.Text=item.ToString();
          EnsureStartButtonsPane().StyleNames.Enabled=true;

          break;
        }
      }
    }
    //

    void HandleStyleDropDownSelected(object sender, EventArgs e) {
      //work out what style has been chosen

      var selected=EnsureStartButtonsPane()?.StyleNames?.SelectedItem as StyleListItem;

      // A null selection, the Empty placeholder or the style already current leaves the model
      // unchanged. The ribbon call, the save and the refresh below still run in every case, so the
      // ribbon can receive a null item.
      if(selected != null && selected != StyleListItem.Empty && Model.CurrentStyle != selected.StyleId) {
        Model.CurrentStyle = selected.StyleId;
      }

      //pass result back to ribbon for any updates required for tooltip etc
      perfectItRibbon?.ProcessStyleDropDownCommand(RibbonFunctions.StyleDropDownCommandTypes.Selected, selected);

      // Runs before the refresh, so the choice is stored even when the style lookup finds nothing
      // and no images change.
      SavePreferences();

      RefreshStartScreenForStyle(Model.CurrentStyle);
    }

    //

    /// <summary>
    /// handles style change coming from host
    /// </summary>
    public void ADXDropdownStyleChanged(StyleListItem newStyle) {
      // A null or Empty style falls back to the default MyStyle, so newStyle is never null from
      // here on.
      if(newStyle == null || newStyle == StyleListItem.Empty) {
        newStyle=StyleListItem.New(SingletonServices.DefaultMyStyle);
      }

      // Warns only when the style really changes while the current check id is strictly between 0
      // and 57. For example, id 10 shows the box and id 57 does not. Either way the new style is
      // applied below.
      if(Model.CurrentStyle != newStyle.StyleId && Model.CurrentCheck.Id > 0 && Model.CurrentCheck.Id < 57) {
        DialogHelper.ShowBox(
          this,
          $"{StyleListTexts.ThePreviousStyleSelectedIs} {""}" + featuresService.ApplicationName + $"{StyleListTexts.wasntAbleToBeApplied} {""}",
          string.Empty,
          MessageBoxButtons.OK,
          MessageBoxIcon.None);
      }

      Model.CurrentStyle=newStyle.StyleId;

      //pass result back to ribbon for any updates required for tooltip etc

      perfectItRibbon?.ProcessStyleDropDownCommand(RibbonFunctions.StyleDropDownCommandTypes.Selected, newStyle);

      // The dropdown text comes from a new item built from newStyle's string conversion, not from
      // newStyle itself.
      UpdateStyleDropDownText(StyleListItem.New((string)newStyle));

      SavePreferences();

      RefreshStartScreenForStyle(Model.CurrentStyle);
    }

    //

    void SavePreferences() {
      try
      {
        // The current and default style preferences both get the same value before the single
        // Write call.
        PreferencesService.CurrentStyle=Model.CurrentStyle;

        PreferencesService.DefaultStyle=Model.CurrentStyle;

        PreferencesService.Write();

        // The pane-changed flag is set only when the stored style's string form differs from the
        // MyStyle name.
        if(PreferencesService.CurrentStyle.ToString() != StyleListHelper.MyStyleName) {
          PreferencesService.TrackedItems.Set(Constants.PreferencesIndex.PerfectItTaskPaneChanged, true);
        }
      }
      catch(Exception) {
        // Logs and then rethrows, so both selection handlers stop here and skip their start-screen
        // refresh.
        Logger.LogInfo("Exception Setting current style preference");

        throw;
      }
    }
    //

    void OnUnderstandingTestsClicked(object sender, EventArgs e) {
      InvokeWithHandler(SingletonServices.Help.UnderstandingTheTests, () => { });
    }

    //

    void OnCloseClicked(object sender, EventArgs e) {
      // The pane is hidden first and then reset, so the next time it is shown it opens on the home
      // screen.
      Visible=false;

      ResetToHomeScreen();
    }
    //

    void OnGettingStartedClicked(object sender, EventArgs e) {
      InvokeWithHandler(RibbonFunctions.GettingStarted, () => { });
    }

    //

    void OpenLinkFromPane(object sender) {
      var url="https://perfectit.legalbusinessworld.com/";

      // A Win32Exception shows its message only for the one error code tested below and is
      // otherwise dropped silently. Any other exception goes to the error form.
      try
      {
        OpenUrl(url);
      }
      catch(Win32Exception maybenetworkdown) {
        if(maybenetworkdown.ErrorCode == -2147467259)
        {DialogHelper.ShowBox(this, maybenetworkdown.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);}
      }
      catch(Exception ex) {
        ShowErrorFormWithException(ex, sender, true, () => { });
      }
    }

    //

    void OnTaskPaneShown(object sender, EventArgs e) {
      try
      {
        string docNamePath;

        // After fileCleared is set, the first show writes the tested document's name to this file
        // and ignores any write failure, including a null document. The flag is cleared below so
        // this happens once per clear.
        if(fileCleared)
        {
          docNamePath=FileHelper.FullFilePath("pitdoc.txt");

          try
          {
            using(var writer=new StreamWriter(docNamePath))
            {
              writer.Write(Model.docTesting.Name);
            }
          }
          catch(Exception) { }
        }

        fileCleared=false;

        // The Word wrapper is rebuilt on every show, and DocName reuses it later.
        wordApplication=new Application(WordAppObj as Microsoft.Office.Interop.Word.Application);

        // A docked pane is minimized when the active window's usable height is under 100; for
        // example, a height of 80 minimizes it. Floating panes and the case with no windows are
        // left alone. All errors in this handler are swallowed.
        if(Item != null && wordApplication.Windows.Count > 0 && Item.Position != ADXWordTaskPanePosition.Floating
                        && wordApplication.ActiveWindow.UsableHeight < 100) {
          RegionState=ADXRegionState.Minimized;
        }
      }
      catch(Exception) { }
    }

    //

    void OnBeforeTaskPaneShow(object sender, ADXBeforeTaskPaneShowEventArgs e) {
      try
      {
        // Errors are swallowed so that a failure in the shared pre-show step does not stop the
        // pane from showing.
        AddinModule.CommonProcessADXBeforeTaskPaneShow(WordAppObj as Microsoft.Office.Interop.Word.Application, this);
      }
      catch(Exception) { }
    }

    //

    /// <summary>
    /// return the name of the document under test
    /// </summary>
    public string DocName() {
      // Tries the cached document first. A COMException clears the cache and falls through to
      // reading Word's active document.
      try {
        if(Model.docTesting != null) {
          return Model.docTesting.Name;
        }
      }
      catch(COMException) {
        //happens when word has been left open for a while, reset to null and try again
        Model.docTesting=null;
      }

      // Builds the wrapper lazily in case the pane has not been shown yet.
      if(wordApplication == null) {
        wordApplication=new Application(WordAppObj as Microsoft.Office.Interop.Word.Application);
      }

      try {
        if(wordApplication != null) {
          Model.docTesting=wordApplication.ActiveDocument;

          return Model.docTesting.Name;
        }
      }
      catch(COMException) {
        //happens when word has been left open for a while, reset to null and try again
        Model.docTesting=null;
      }
      catch(NullReferenceException) { } //sometimes ActiveDocument isn't ready to read if addin is being used after a period of idle time

      // Returned when there is no Word wrapper, or when the active document could not be read.
      return string.Empty;
    }

    //

    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// return the task pane object
    /// </summary>
    public ADXWordTaskPane TaskPane() {
      // Returns this pane instance itself.
      var pane=this;

      return pane;
    }
    //

    public void buttonChangeSettings_Click(object sender, EventArgs e) {
      try
      {
        var currentStyle=Model.CurrentStyle;

        // A missing style becomes StyleDefinition.Empty, which still passes through the licence
        // guard.
        var style=StyleService.GetStyle(currentStyle).IfNone(StyleDefinition.Empty);

        LicenseDataHelpers.StyleLockedGuard(
          LicenseModel,
          style,
          onNotLockedAction: () => {
                            EditorMode mode;

                            // Legacy sheet modes map to editor modes, and any unmapped value gives
                            // the default EditorMode.
                            mode=Model.StyleSheetMode switch {
                              Legacy.MyStyle => EditorMode.MyStyle,
                              Legacy.CorporateStyle => EditorMode.Corporate,
                              Legacy.Custom => EditorMode.Custom,

                              _ => default
                            };

                            ApplyZeroUniqueIdTransform(style, mode);
                          },
          onAccessToProFeatureDeniedAction: () => ConfirmOpenLink());

        // These run after the guard whether the editor opened, access was denied or the transform
        // failed.
        RefreshStartScreenForStyle(Model.CurrentStyle);

        UpdateStyleOnUiThread(Model.CurrentStyle);
      }

      catch(Exception ex) {
        // Logs the message and stack trace and shows the error form; the refresh steps above are
        // skipped.
        Logger.LogDebug(ex.Message+ex.StackTrace);

        ShowErrorFormAndContinue(Logger.ToText(), false, () => { });
      }
    }

    //

    void ApplyZeroUniqueIdTransform(StyleDefinition style, EditorMode mode) {
      // The editor opens only on a successful transform. A failure shows a message box, and no
      // editor appears.
      var result=ZeroUniqueIdTransformUIRunner.RunTransform(StyleService, FeaturesService, style);

      result.Match(
        Succ: transformed => ShowStyleSheetEditor(mode),
        Fail: failure => { this.ShowMessageBoxForFailure(failure); });
    }
    //

    void ShowStyleSheetEditor(EditorMode mode) {
      // The per-monitor DPI context lasts until the method ends, so it covers the whole modal
      // dialog.
      using var dpiContext=new DpiContextBlock(DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE);

      using var editor=new TorvoTor.PerfectIt.StyleSheetEditor.StyleSheetEditor(StyleService, Logger, FeaturesService,
        () => { SingletonServices.Help.BuildingAStyle(); }, Model.CurrentStyle,
        SingletonServices.DefaultMyStyle, mode,
        GetShowAutosaveNotification(), GetEnabledUpdater());

      // Subscribes before the modal dialog so renames made during editing are forwarded, and
      // unsubscribes once it returns.
      editor.StyleNameChanged+=OnStyleNameChanged;

      editor.LogoBackColor=BackColor;

      // The checks warning is considered only when the editor closes with Yes or OK.
      if(DialogHelper.IsYesOrOK(editor.ShowDialog())) {
        WarnIfChecksChanged(editor);
      }

      editor.StyleNameChanged-=OnStyleNameChanged;
    }

    //

    void RefreshStartScreenForStyle(StyleId styleId) {
      var style=StyleService.GetStyle(styleId);

      // The lookup yields an Option, so an unknown style skips the image refresh.
      style.IfSome(RefreshStartImages);

      var styles=StyleService.GetChildAndParentStyles(styleId);

      // The powered-by images refresh only when the child/parent lookup succeeds; a failure is
      // ignored.
      styles.IfRight(pair => poweredByPane?.RefreshStartScreenImages(pair.Item1, pair.Item2));
    }

    //

    void OnStyleNameChanged(object sender, EventArgs e) {
      // Any other event-args type gives null here, which the Option conversion turns into None, so
      // nothing is forwarded.
      Option<StyleNameChangedEventArgs> args=e as StyleNameChangedEventArgs;

      args.IfSome(OnStyleNameChanged);
    }

    //

    void WarnIfChecksChanged(TorvoTor.PerfectIt.StyleSheetEditor.StyleSheetEditor editor) {
      // Warns only when a check is in progress, meaning it is not Empty, and the editor reports
      // that the included checks changed.
      if(Model.CurrentCheck != CheckType.Empty && editor.IsChecksToIncludeChanged) {
        DialogHelper.ShowBox(
          this,
          TorvoTor.PerfectIt.StyleSheetEditor.Resources.TextResource.ChecksToIncludeHasChangedWarning,
          string.Empty,
          MessageBoxButtons.OK,
          MessageBoxIcon.None);
      }
    }
  }
}
