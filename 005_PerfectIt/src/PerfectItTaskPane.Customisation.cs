/*
 * Runs a pass over the checks and appends a legend of result counts for each check to the detail
 * text. It also handles three pane actions: selecting a result's location, opening the style
 * customisation editor for the current check, and switching mode. The methods share state through
 * Model, whose CurrentCheck and PointInFunctionOnScreen choose the data model, matches and fix
 * data they read. StartSpellCheck starts at the empty check and loads. It then writes a legend and
 * calls MoveToNextCheck repeatedly while the check id stays below 57.
 */
using TorvoTor.Controls.Helpers;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
using TorvoTor.PerfectIt.StyleSheetEditor.Helpers;
using TorvoTor.PerfectIt.StyleSheetEditor.Presenters;
using TorvoTor.PerfectIt.StyleSheetEditor.Services;
using PerfectIt.Configuration;
using PerfectIt.Models;
using AddinExpress.WD;
using TracerAttributes;
using System;
using System.Threading.Tasks;

namespace PerfectIt {
  public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost {

    /// <summary>
    /// When the current data model has a results array, each pass writes one legend and advances.
    /// Without that array, the method only stores the active Word document in Model.docTesting.
    /// </summary>
    private async Task StartSpellCheck() {
        
      Model.CurrentCheck = CheckType.Empty;
      Model.cycleAllTests = false;
      await LoadAsync();

      if (Model.GetCurrentCheckDataModel().arrResultsCount != null) {
        if (Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0) > -1) { 
        
          string strLegend;

          // Each legend starts with five spaces and a semicolon, and each added row of
          // arrResultsCount is followed by a semicolon.
          strLegend = "     ;";
          for (int i = 0; i <= Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0); i++) {

            if (Model.CurrentCheck == CheckTypes.AbbrevUsedBeforeDefinition || Model.CurrentCheck == CheckTypes.AbbrevNotUsed) {
              // For both abbreviation checks an entry is the sum of both columns minus one, so a
              // row {2, 3} gives 4.
              strLegend += (Model.GetCurrentCheckDataModel().arrResultsCount[i, 0] + Model.GetCurrentCheckDataModel().arrResultsCount[i, 1] - 1).ToString();
            }
            else {
              // Other checks write the first column, then " (" and the second column only when it
              // is positive, so {3, 0} gives 3 and {5, 2} gives 5 (2.
              strLegend += Model.GetCurrentCheckDataModel().arrResultsCount[i, 0].ToString();
              if (Model.GetCurrentCheckDataModel().arrResultsCount[i, 1] > 0) strLegend += " (" + Model.GetCurrentCheckDataModel().arrResultsCount[i,1].ToString();
            }
            
            strLegend += ";";
          }
          // Every row is added here, so the trailing semicolon is always stripped. With rows {3,
          // 0} and {4, 0}, the detail text gains 2     ;3;4²²;.
          if (strLegend != "     ;") strLegend = strLegend.Substring(0, strLegend.Length - 1); //Get rid of end ;
          strLegend += "²²;";
          SetDetailText(GetDetailText() + (Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0) + 1).ToString() + strLegend); //Add number of function
          MoveToNextCheck();

          // The id is tested again before processing and before the legend, so nothing more runs
          // once it is no longer below 57.
          while ((int)Model.CurrentCheck.Id < 57) {
            Refresh();
            if ((int)Model.CurrentCheck.Id < 57) {
              await ProcessChecksAsync();
            }
            if ((int)Model.CurrentCheck.Id < 57) { //Unless number - set, update Legend
              strLegend = "     ;";

              for (int i = 0; i <= Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0); i++) {

                // Unlike the first legend, rows with a zero first column are left out, but the
                // count prefix still counts every row.
                if (Model.GetCurrentCheckDataModel().arrResultsCount[i, 0] > 0) {
                  // Here the two abbreviation checks differ: used-before-definition sums both
                  // columns minus one, while not-used writes the second column plus one.
                  if (Model.CurrentCheck == CheckTypes.AbbrevUsedBeforeDefinition)
                    strLegend += (Model.GetCurrentCheckDataModel().arrResultsCount[i, 0] + Model.GetCurrentCheckDataModel().arrResultsCount[i, 1] - 1).ToString();
                  else if (Model.CurrentCheck == CheckTypes.AbbrevNotUsed) strLegend += (Model.GetCurrentCheckDataModel().arrResultsCount[i, 1] + 1).ToString();
                  else {
                    strLegend += Model.GetCurrentCheckDataModel().arrResultsCount[i, 0].ToString();
                    if (Model.GetCurrentCheckDataModel().arrResultsCount[i, 1] > 0)
                      strLegend += " (" + Model.GetCurrentCheckDataModel().arrResultsCount[i, 1].ToString();
                  }
                  
                  strLegend += ";";

                }
              }
              // The semicolon is stripped only when a row was added, so a legend with every row
              // skipped keeps its bare five-space start.
              if (strLegend != "     ;") strLegend = strLegend.Substring(0, strLegend.Length - 1); //Get rid of end ;
              strLegend += "²²;";
              SetDetailText(GetDetailText() + (Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0) + 1).ToString() + strLegend); //Add number of function
              MoveToNextCheck();
            }
          }
          strLegend = null;
        }
      } else {
        Model.docTesting = wordApplication.ActiveDocument;
      }

    }

    #region "Menu Handlers"

    private async Task LocationButtonClick() {
      // SelectedIndex is -1 when no row is selected, and then nothing in the document is selected.
      int intSelectedButton = EnsureTaskListContainerPane().lstResults.SelectedIndex;

      if (intSelectedButton >= 0) {
        // The match is read from the row for the point on screen at the selected list position,
        // and an empty slot is skipped.
        if (Model.GetCurrentCheckDataModel().arrMainMatches[Model.PointInFunctionOnScreen, intSelectedButton] != null)
          Model.GetCurrentCheckDataModel().arrMainMatches[Model.PointInFunctionOnScreen, intSelectedButton].Select();
      }

      // Fix-all buttons are updated and settings saved even when nothing was selected.
      UpdateFixAllButtons(Model.CurrentCheck);

      await SaveSettingsAsync();
    }

    #endregion

    #region "Styles"

    #region "LockAsDefault"    

    /// <summary>
    /// Opens the editor matching the current check's bespoke mode, and a check in neither mode
    /// opens nothing. A returned style is shown in a balloon and its id applied.
    /// </summary>
    private async void EditCustomisationsForMyStyle(object sender, EventArgs e) {
      var customizationMenuService = new CustomizationMenuService(
        StyleService, 
        Model.CurrentStyle, 
        new StyleCustomizationPreparer(StyleService, SingletonServices.DefaultMyStyle).Prepare);

      CustomStyleReturnState returnStateStyle = null;

      var additionalSetup = new Action(() => {
        // Nothing to do.
      });

      if ( CheckTypeBespokeExtension.TestBespoke(Model.CurrentCheck, EditorMode.BespokeForChecks) ) {
        if ( Model.CurrentCheck == CheckTypes.Accents ) {
          // For the accents check, the first matched text at the on-screen point goes to the debug
          // text before the editor opens.
          SetDebugText(Model.GetCurrentFixData().arrMainTextFromRanges[ Model.PointInFunctionOnScreen, 0 ]);
        }
        await this.CursorWaitAsync( () => {
          returnStateStyle = customizationMenuService.LoadStyleForChecks(false);
        } );
      }
      else if ( CheckTypeBespokeExtension.TestBespoke(Model.CurrentCheck, EditorMode.BespokeNoStyleId) ) {
        // A status text starting with "sandle" in any case picks the max-points menu instead of
        // the plain no-style-id one.
        if ( GetStatusText().ToLower().StartsWith("sandle") ) {
          await this.CursorWaitAsync(() => {
            returnStateStyle = customizationMenuService.MaxPointsCustomizationMenuNoStyleId();
          });
        }
        else {
          await this.CursorWaitAsync(() => {
            returnStateStyle = customizationMenuService.CustomizeNoStyleId(false);
          });
        }
      }

      additionalSetup();

      // this is called regardles of which branch is hit above, when it gave a result
      if ( returnStateStyle != null ) {
        ShowStyleReturnBalloon(returnStateStyle);
        UpdateStyleOnUiThread( returnStateStyle.GetStyle().Id );
      }

      // These three menu items are disabled on every path, including when no editor opened or it
      // returned nothing.
      ThreadSafeHelpers.SetMenuItemEnabled(this, topMenu.mnuPointsindent_file, false);
      ThreadSafeHelpers.SetMenuItemEnabled(this, topMenu.mnuIndentoption_file, false);
      ThreadSafeHelpers.SetMenuItemEnabled(this, topMenu.mnuList_file, false);

    }

    #endregion

    #endregion

    #region "Startup work"

    [NoTrace]
    private async Task ChangeModeAsync() {
      // The progress count is set before ShowChosenFixListAsync runs.
      progressCount = 4;
      await ShowChosenFixListAsync();
    }

    #endregion
  }
}
