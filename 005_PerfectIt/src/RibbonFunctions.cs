/*
 * Static entry points that ribbon actions call to open the add-in's modal dialogs (About,
 * activation, options, check selection, help) and to clear, fill and select items in a ribbon
 * style drop-down. Each method opens a trace scope. Most of them log an exception and rethrow it,
 * but ActivatePerfectIt returns the exception as a Failure inside its Either result. The About and
 * activation methods hold a per-monitor DPI awareness context for the rest of their scope, so
 * their forms are created and shown under it. The bool-returning dialog methods give true only
 * when the dialog closes with Yes or OK.
 */
using AddinExpress.MSO;

using LanguageExt;

using TorvoTor.DataTypes;
using static TorvoTor.Controls.DPIHelpers.DpiHelper;
using TorvoTor.Controls.DPIHelpers;
using TorvoTor.Controls.Helpers;
using TorvoTor.Controls.Utilities;
using TorvoTor.Licensing.Core;
using TorvoTor.Licensing.Core.Models;
using static TorvoTor.Licensing.DataTypes.LicenseVersion;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog.Tracer.Annotations;
using TorvoTor.Logging.NLog.Tracer.Enums;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.UI.Winforms.ViewModels;
using TorvoTor.Utilities;

using PerfectIt.Helpers;
using PerfectIt.Licensing;
using PerfectIt.Preferences;
using static PerfectIt.Configuration.SingletonServices;

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using static LanguageExt.Prelude;

using WinAPI = TorvoTor.Controls.Utilities.WinAPI;

using LogManager = TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter;
using LoggerAdapter = TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter;

namespace PerfectIt
{
	public static partial class RibbonFunctions
	{
        private static readonly LoggerAdapter Logger = LogManager.GetLogger(typeof(RibbonFunctions));

        public enum TypeOfRibbonFunction 
        {
            ChooseChecks,
            OpenStyleSheetManager,
            EditStyleSheet,
            ChooseSection,
            PopulateDropdowns,
            SelectDropdown,
            SummaryOfErrors,
            CompileComments,
            TableOfAbbrevs,
            Options
        }
        /// <summary>
        /// Shows the About dialog with license details from the stored license or the stored trial.
        /// </summary>
        public static void AboutPerfectIt(ILicenseRegistration licenseRegistration)
        {
            using ITraceScope trace = Logger.TraceMethod(licenseRegistration);
            try
            {
                // Unlicensed defaults: "No license", "Unlicensed user", DateTime.MinValue as
                // expiry, and an unlocks list holding only the short product name followed by "
                // Trial".
                var licenseType = "No license";
                var name = "Unlicensed user";
                var expiry = DateTime.MinValue;
                var unlocks = List($"{VersionHelper.NameWithShortVersion} Trial");
                var license = licenseRegistration.ReadStoredLicense();
                // A stored license counts only if it also verifies; otherwise the trial branch
                // below supplies the expiry.
                if (license is not null && licenseRegistration.VerifyLicense(license)) {
                    licenseType = Convert.ToString(license.LicenseType);
                    name = license.Name;
                    // V6 licenses are shown as "Trial", with the expiry from their timed
                    // properties and the style-lock unlocks list with the product name inserted
                    // first. Other verified versions keep DateTime.MinValue and the default
                    // unlocks list.
                    if (license.LicenseVersion == V6) {
                        licenseType = "Trial";
                        var props = (license.LicenseProperties as TimedLicenseProperties);
                        expiry = props.Expiry;
                        var unlocksList = props.StyleLock.ToUnlocksList();
                        unlocks = unlocksList.Insert(0, VersionHelper.NameWithShortVersion);
					}
				} else {
                    // The return value is discarded and only the out id's expiry is used.
                    _ = licenseRegistration.ReadStoredTrial(out var id);
                    expiry = id.Expiry;
                }

                // Fetches the 64-pixel white image from the add-in resources at the current
                // Utils.DPI for the About form.
                var image = WinFormsAddins.Resources.AddinResources.white64.GetImage(Utils.DPI);
                using DpiContextBlock dpiContext = new(DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE);
                using var form = new AboutForm(AboutFormViewModel.New(
                    FeaturesService.ApplicationName,
                    image,
                    $"About {FeaturesService.ApplicationName}",
                    VersionHelper.VersionAndBuildType,
                    name,
                    licenseType,
                    expiry,
                    unlocks)) { StartPosition = FormStartPosition.CenterParent };
                // Modal; the using declaration disposes the form when the method leaves this
                // scope.
                _ = form.ShowDialog();
            } catch (Exception ex) {
                trace.Error(ex);
                throw;
            }
        }
        public static Either<Failure, ILicenseModel> ActivatePerfectIt(ILoggerService logger,
            IFeaturesService featuresService, IStyleService styleService, ILicenseRegistration licenseRegistration, ILicenseActivationService licenseActivationService, ILicenseModel licenseModel, StyleId currentStyle)
        {
            using ITraceScope trace = Logger.TraceMethodParams(Category.Licensing,
                TraceEventTypes.Information, logger, featuresService, styleService, licenseRegistration,
                licenseActivationService, licenseModel, currentStyle);
            try
            {
                using DpiContextBlock dpiContext = new(DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE);
                DialogResult dialogResult;
                bool hitError;
                // Does the specified style require activation, when it was accessible it wasn't activated and
                // there is no stored license? If the user has already entered a user name and email address
                // (e.g. to get a trial license) then they don't need to do this again so fallback to the normal
                // activation form.
                if (currentStyle != StyleId.Empty && PerfectIt.Helpers.ActivationHelper.IsNotActivated(styleService, currentStyle, licenseModel?.CurrentLicense) && licenseModel?.CurrentLicense?.Name.IsNotEmpty() is true && licenseModel?.CurrentLicense?.Email.IsNotEmpty() is true) {
                    // Chosen when a style is given, ActivationHelper reports it as not activated
                    // for the current license, and that license has a non-empty Name and Email.
                    // The "?." chains ending in "is true" send a null model or license to
                    // ActivationForm instead.
                    using var form = new StyleActivationForm(logger, featuresService, styleService, licenseActivationService, licenseRegistration, licenseModel, currentStyle) { StartPosition = FormStartPosition.CenterParent };
                    dialogResult = form.ShowDialog();
                    // Both branches read the form's LicenseModel back, so the returned model
                    // reflects whatever the dialog left there, whatever the dialog result.
                    licenseModel = form.LicenseModel;
                    hitError = form.HitError;
				} else {
                    using var form = new ActivationForm(logger, featuresService, styleService, licenseActivationService, licenseRegistration, licenseModel, currentStyle) { StartPosition = FormStartPosition.CenterParent };
                    dialogResult = form.ShowDialog();
                    licenseModel = form.LicenseModel;
                    hitError = form.HitError;
				}
                if (dialogResult.IsYesOrOK()) {
                    return Right(licenseModel);
                }
                // Outcomes: a Yes/OK result returns the model. Any other result with HitError set
                // returns a Failure holding the logger's text. Any other result without an error
                // returns the model as well.
                if (hitError)
                {
                    return Failure.New(logger.ToText());
                }
                return Right(licenseModel);
            }
            catch (Exception ex)
            {
                trace.Error(ex);
                // Exceptions become a Failure value here instead of propagating, which sets this
                // method apart from the other methods in this class.
                return Failure.New(ex);
            }
        }
        public static void GettingStarted()
        {
            using ITraceScope trace = Logger.TraceMethod();
            try
            {
                // Hands off to the shared Help service.
                Configuration.SingletonServices.Help.GettingStarted();
            } catch (Exception ex) {
                trace.Error(ex);
                throw;
            }
        }
		//==========================================================================
		public static void UsingPerfectIt()
		{
            using ITraceScope trace = Logger.TraceMethod();
            try
            {
                Configuration.SingletonServices.Help.UsingPerfectIt();
            } catch (Exception ex) {
                trace.Error(ex);
                throw;
            }
		}
        //==========================================================================
        public static bool ChooseOptions()
        {
            using ITraceScope trace = Logger.TraceMethod();
            try
            {
                bool bRetVal = false;
                using var optionsForm = 
                    new OptionsForm(FeaturesService, FeaturesService.ApplicationName, UserPreferencesService, Configuration.SingletonServices.Help) { StartPosition = FormStartPosition.CenterParent };
                if (DialogHelper.IsYesOrOK(optionsForm.ShowDialog()))
                {
                    bRetVal = true;
                    // Preferences are re-read only after Yes/OK; any other dialog result leaves
                    // the in-memory preferences untouched.
                    UserPreferencesService.Read();
                }
				return bRetVal;
            } catch (Exception ex) {
                trace.Error(ex);
                throw;
            }
        }
		//==========================================================================
		public static bool ChooseChecks(IStyleService styleService, IFeaturesService featuresService, UserPreferences oPreferences, StyleId currentStyle, string strProgName)
		{
            using ITraceScope trace = Logger.TraceMethodParams(Category.Options,
                TraceEventTypes.Information, styleService, featuresService, oPreferences, currentStyle, strProgName);
            try
            {
                bool bRetVal = false;
                using var chooseChecks = 
                    new ChooseChecks(styleService, featuresService, oPreferences, currentStyle, strProgName, Configuration.SingletonServices.Help) { StartPosition = FormStartPosition.CenterParent };
                // The form receives the preferences object and the Help service directly; the
                // result is true only for Yes/OK.
                if (DialogHelper.IsYesOrOK(chooseChecks.ShowDialog()))
                {
                    bRetVal = true;
                }
                return bRetVal;
            } catch (Exception ex) {
                trace.Error(ex);
                throw;
            }
        }
		//===============================================================================
		public enum StyleDropDownCommandTypes
		{
			/// <summary>
			/// Commands for ProcessStyleDropDownCommand; ClearList ignores addItem, while Selected
			/// and AddItem both match on addItem.ToString().
			/// </summary>
			ClearList,
			AddItem,
            Selected
		}
		//=========================================
		public static void ProcessStyleDropDownCommand(this ADXRibbonDropDown dropdown,
				StyleDropDownCommandTypes command,
				StyleListItem addItem = null)
		{
            using ITraceScope trace = Logger.TraceMethodParams(Category.Options,
                TraceEventTypes.Information, dropdown, command, addItem);
            try {
                // Selected and AddItem dereference addItem, so callers must pass a non-null item
                // for those two commands.
                switch (command)
                {
                    case StyleDropDownCommandTypes.ClearList:
                        dropdown.Items.Clear();
                        break;
                    case StyleDropDownCommandTypes.Selected:
                        // Selects the first item whose Caption equals the item's text; if none
                        // matches, the selection is left unchanged.
                        foreach (ADXRibbonItem itemObj in dropdown.Items)
                        {
                            if (itemObj.Caption == addItem.ToString())
                            {
                                dropdown.SelectedItemId = itemObj.Id;
                                break;
                            }
                        }
                        break;
                    case StyleDropDownCommandTypes.AddItem:
                        // Captions serve as keys, so adding a style whose caption is already
                        // present leaves the list unchanged.
                        if (dropdown.Items.Cast<ADXRibbonItem>().Any(i => i.Caption == addItem.ToString()))
                        {
                            break;
                        }
                        // The Id comes from the count before the add, so with three items the new
                        // one gets "Item3". Disabled items get the "[Unavailable]" SuperTip, and
                        // Tag2 keeps the StyleListItem itself.
                        ADXRibbonItem item = new()
                        {
                            Caption = addItem.ToString(),
                            Id = string.Format("Item{0}", dropdown.Items.Count),
                            ImageTransparentColor = Color.Transparent,
                            SuperTip = addItem.Disabled ? "[Unavailable]" : string.Empty,
                            Tag2 = addItem
                        };
                        dropdown.Items.Add(item);
                        break;
                }
            } catch (Exception ex) {
                trace.Error(ex);
                throw;
            }
		}
    }
}
