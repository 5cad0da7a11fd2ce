/*
 * Runs a licence activation dialog flow for the add-in and answers whether a selected style is
 * unlocked by a licence. Activate chains the private checks through RegistrationResult.Bind, each
 * returning ValidationPassed with the data the next step takes, or stopping with a message box and
 * a Failure or Exception result. The licence entry is checked, verified against the registration
 * service, tested against the chosen style and for expiry, stored on the model, optionally
 * activated online, then installed and confirmed with an about dialog. The message fields are
 * filled once in the static constructor; the Browse helpers return Either, with Left holding an
 * exception.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoTor.Controls.DPIHelpers;
using TorvoTor.Controls.Helpers;
using TorvoTor.Controls.Utilities;
using TorvoTor.Licensing.Core;
using TorvoTor.Licensing.Core.Extensions;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.PerfectIt.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.UI.Winforms;
using TorvoTor.PerfectIt.UI.Winforms.DataTypes;
using TorvoTor.PerfectIt.UI.Winforms.ViewModels;
using TorvoTor.Licensing.DataTypes;
using LanguageExt;
using PerfectIt.Configuration;
using PerfectIt.Helpers;
using PerfectIt.Licensing;
using PerfectIt.Services;
using static LanguageExt.Prelude;

namespace PerfectIt.Helpers
{
  public static class ActivationHelper
  {
    /// <summary>
    /// User-facing texts shared by the validation steps, assigned once in the static constructor
    /// below.
    /// </summary>
    static readonly string BlankNameMessage;
    static readonly string BlankEmailMessage;
    static readonly string NoAgreementMessage;
    static readonly string NoKeyMessage;
    static readonly string LicenseExpiredMessage;
    static readonly string TrialInformationMessage;
    static readonly string ActivationFailedMessage;
    static readonly string ProductTitle;
    static readonly string ThankYouMessage;
    static readonly string NoStyleMessage;
    static readonly string TrialExpiryExplanation;

    /// <summary>
    /// Builds the edition-mismatch prompt; reason is the application label picked by the
    /// licence-version switch in the registration Validate.
    /// </summary>
    private static string CreateExtendedNoKeyMessage(string reason) =>
        @"The license entered is for " + reason + @" and is not a known software product code for " + VersionHelper.NameWithShortVersion +
        @"." + Environment.NewLine + @"An upgrade is available at a discount." + Environment.NewLine + Environment.NewLine +
        @"Would you like to visit the purchase page now?";

    /// <summary>
    /// ProductTitle reads VersionHelper during type initialisation, so that value must be usable
    /// before any member here is first touched.
    /// </summary>
    static ActivationHelper()
    {
      BlankNameMessage = @"You must enter your name exactly as given when you placed the order. Please take care to enter the license exactly as provided.";
      BlankEmailMessage = @"You must enter your account email exactly as given when you placed the order. Please take care to enter the license exactly as provided.";
      NoAgreementMessage = @"You must agree to the license agreement to continue.";
      NoKeyMessage = @"All licensees must enter a valid key." + Environment.NewLine +
                     @"You can have multiple forms of license key if you have purchased more than once. For example, if you have an original version 4 license and have purchased a Shared Lock Pack you also have a version 5 Style Pack license;" +
                     Environment.NewLine +
                     @"If you are using Microsoft Word locked in to a file then you might have a locked edition license key.";
      LicenseExpiredMessage = @"To preserve proper open access you must purchase a style pack, apply its key to the web page of the corpus or transfer" +
                              Environment.NewLine + @"the style to a licensed corporate account of PerfectIt.";
      TrialInformationMessage = @"This product is available for a free trial. You can learn more about it at https://www.vendor.example. Join our growing customer base now and try it risk free.";
      ActivationFailedMessage = @"Your PerfectIt activation has failed." + Environment.NewLine +
                                @"You will need to enter your account email and license. Please carefully follow the instructions provided." + Environment.NewLine +
                                @"If you are using Microsoft Word locked in to a file then you might have a locked edition license key.";
      ProductTitle = VersionHelper.NameWithShortVersion + @" Activated";
      ThankYouMessage = @"Thank you for activating.";
      NoStyleMessage = @"This style requires a license and no style has been selected. Please close this message, select a style you wish to use and then click Ok.";
      TrialExpiryExplanation = @"The Expired Style? tab on this dialog will assist in this.";
    }

    public static RegistrationResult<ILicenseModel> Activate(Control owner, ILicenseActivationService licenseActivationService, ILicenseRegistration licenseRegistration,
      ILicenseModel licenseModel, IStyleService styleService, StyleId currentStyle, LicenseData newLicense)
    {
      // Order matters: name, email and key come first so the registration check only sees a filled
      // entry; the trial and style checks run before the expiry step stores the licence on the
      // model, and the install step runs last so nothing is installed unless online activation
      // passed.
      return ValidateName(owner, newLicense)
      .Bind(d => ValidateActivationEmail(owner, d))
      .Bind(data => ValidateKey(owner, data))
      .Bind(data => Validate(owner, licenseRegistration, data))
      .Bind(data => Validate(owner, data))
      .Bind(data => Validate(owner, styleService, currentStyle, data))
      .Bind(data => Activate(owner, licenseModel, data))
        .Bind(result => ValidateRequiredActivation(owner, licenseActivationService, result))
        .Bind(result => ShowChangeThankYou(owner, licenseRegistration, result));
    }

    /// <summary>
    /// Installs the licence, then reads it back and compares keys, so a write that did not take
    /// effect is reported as an activation error.
    /// </summary>
    private static RegistrationResult<ILicenseModel> ShowChangeThankYou(Control owner, ILicenseRegistration licenseRegistration, ILicenseModel licenseModel)
    {
      try
      {
        licenseRegistration.InstallLicense(licenseModel.CurrentLicense);
        var licenseData = licenseRegistration.ReadInstalledLicense();
        // Null-conditional access on both sides means two null keys compare equal and pass; only
        // differing keys fail.
        if (licenseData?.Key != licenseModel?.CurrentLicense?.Key)
        {
          DialogHelper.ShowBox(owner, ActivationFailedMessage, @"Activation Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return RegistrationResult.Failure<ILicenseModel>();
        }
        // Non-V6 licences show their LicenseType name, a MinValue expiry and a single unlock entry
        // made of the product name plus " Version".
        var licenseTypeString = Convert.ToString(licenseModel.CurrentLicense.LicenseType);
        var expiryDate = DateTime.MinValue;
        var unlocks = List(VersionHelper.NameWithShortVersion + @" Version");
        // V6 licences are expected to carry TimedLicenseProperties; a different type makes the
        // cast throw, which the catch below turns into an Exception result.
        if (licenseModel.CurrentLicense.LicenseVersion == LicenseVersion.V6)
        {
          licenseTypeString = @"Timestamp";
          expiryDate = ((TimedLicenseProperties)licenseModel.CurrentLicense.LicenseProperties).Expiry;
          // The product name is inserted at index 0 so it heads the list; e.g. a lock giving two
          // style unlocks yields three entries.
          unlocks = LicenseDataHelpers.ToUnlocksList(((TimedLicenseProperties)licenseModel.CurrentLicense.LicenseProperties).StyleLock)
            .Insert(0, VersionHelper.NameWithShortVersion);
        }

        var aboutImage = ImageProviders.ButtonImages.GetImage(Utils.DPI);
        // A using declaration keeps per-monitor DPI awareness in force until the method returns,
        // so it also covers the about dialog.
        using var context = new DpiContextBlock(DpiHelper.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE);

        var aboutForm = new AboutForm(AboutFormViewModel.New(SingletonServices.FeaturesService.ApplicationName, aboutImage, ProductTitle,
          VersionHelper.VersionAndBuildType, licenseModel.CurrentLicense.Name, licenseTypeString, expiryDate, unlocks, ThankYouMessage))
        {
          StartPosition = FormStartPosition.CenterParent
        };
        // The form is disposed as soon as its modal loop ends.
        using (aboutForm)
        {
          aboutForm.ShowDialog();
        }

        // Success carries no model, so the chain ends here once the user closes the about dialog.
        return RegistrationResult.Success<ILicenseModel>();
      }
      catch (Exception e)
      {
        return RegistrationResult.Exception<ILicenseModel>(e);
      }
    }

    /// <summary>
    /// Only V6 licences whose properties flag ActivationRequired call the activation service; every
    /// other licence counts as validated without a network call.
    /// </summary>
    private static RegistrationResult<ILicenseModel> ValidateRequiredActivation(Control owner, ILicenseActivationService licenseActivationService, ILicenseModel model)
    {
      try
      {
        // A null model makes the first comparison false, so the && short-circuits before the cast
        // and the result is true.
        var validated = model?.CurrentLicense?.LicenseVersion == LicenseVersion.V6
          && ((TimedLicenseProperties)model?.CurrentLicense?.LicenseProperties).ActivationRequired
            ? licenseActivationService.ActivateLicense(model?.CurrentLicense?.Email, (ActivationKey)model?.CurrentLicense)
            : true;

        if (validated)
        {
          return RegistrationResult.ValidationPassed(model);
        }

        // This path is taken when the service returns false; exceptions thrown by the service go
        // to the catch instead.
        DialogHelper.ShowBox(owner, @"You will need to enter your name, order email, edition and license. Please take care to enter the license exactly as provided.",
          @"Activation Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return RegistrationResult.Failure<ILicenseModel>();
      }
      catch(Exception e)
      {
        return RegistrationResult.Exception<ILicenseModel>(e);
      }
    }

    /// <summary>
    /// Rejects V6 licences whose expiry date lies before today, otherwise stores the new licence on
    /// the shared model.
    /// </summary>
    private static RegistrationResult<ILicenseModel> Activate(Control owner, ILicenseModel model, LicenseData newLicense)
    {
      // Only dates are compared: expiry yesterday fails, expiry today still passes because Date <
      // Today is false.
      if (newLicense.LicenseVersion == LicenseVersion.V6
          && ((ExpiryProperties)newLicense.LicenseProperties).Expiry.Date < DateTime.Today.Date)
      {
        var result = DialogHelper.ShowBox(owner, LicenseExpiredMessage, @"License Expired", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
        if (DialogHelper.IsYesOrOK(result))
        {
          var browse = BuyFromSite(owner);
          // Even a successful browse yields Failure, so activation must be retried after buying;
          // only a Left exception from Browse becomes an Exception result.
          return browse.Match<RegistrationResult<ILicenseModel>>(Right: _ => RegistrationResult.Failure<ILicenseModel>(), Left: x => RegistrationResult.Exception<ILicenseModel>(x));
        }

        return RegistrationResult.Failure<ILicenseModel>();
      }

      {
        // The model is mutated here, before online activation and install run, so later failing
        // steps leave the new licence on the model.
        model.CurrentLicense = newLicense;
        return RegistrationResult.ValidationPassed(model);
      }
    }

    /// <summary>
    /// Passes when no style is selected or the licence unlocks the current style; otherwise offers
    /// the account page and always fails.
    /// </summary>
    private static RegistrationResult<LicenseData> Validate(Control owner, IStyleService styleService, StyleId currentStyle, LicenseData currentLicense)
    {

      if (currentStyle == StyleId.Empty || IsActivated(styleService, currentStyle, currentLicense))
      {
        return RegistrationResult.ValidationPassed(currentLicense);
      }

      var image = ImageHelper.GetStyleImage(styleService, currentStyle);
      using var dialog = new MessageWithImageForm(MessageWithImageFormViewModel.New(@"Buy a Style Pack", image, NoStyleMessage, TrialExpiryExplanation, @"Ok", @"Cancel"))
      {
        StartPosition = FormStartPosition.CenterParent
      };

      var result = dialog.ShowDialog();
      if (DialogHelper.IsYesOrOK(result))
      {
        var browse = OpenMembersArea(owner);
        // Same mapping as the expiry step: a browse that succeeds still fails the activation, a
        // Left becomes an Exception result.
        return browse.Match(Right: _ => RegistrationResult.Failure<LicenseData>(), Left: RegistrationResult.Exception<LicenseData>);
      }

      return RegistrationResult.Failure<LicenseData>();
    }

    /// <summary>
    /// Trial licences are stopped with an informational box and end the chain with Success instead
    /// of ValidationPassed; any other type passes through unchanged.
    /// </summary>
    private static RegistrationResult<LicenseData> Validate(Control owner, LicenseData currentLicense)
    {
      if (currentLicense.LicenseType != LicenseType.Trial)
      {
        return RegistrationResult.ValidationPassed(currentLicense);
      }

      DialogHelper.ShowBox(owner, TrialInformationMessage, @"Trial Status", MessageBoxButtons.OK, MessageBoxIcon.None);
      return RegistrationResult.Success<LicenseData>();
    }

    /// <summary>
    /// Asks the registration service to verify the entry; failures split between the
    /// edition-upgrade prompt and the generic no-key message.
    /// </summary>
    private static RegistrationResult<LicenseData> Validate(Control owner, ILicenseRegistration licenseRegistration, LicenseData currentLicense)
    {
      if (licenseRegistration.VerifyLicense(currentLicense))
      {
        return RegistrationResult.ValidationPassed(currentLicense);
      }

      // The edition dialog is shown only when verification did not hit an error, the type is not
      // Selsarex and the version is set. Otherwise the generic no-key message is shown.
      if (!licenseRegistration.HitError && currentLicense.LicenseType != LicenseType.Selsarex
          && currentLicense.LicenseVersion != default)
      {
        // V5 and any version not listed fall to the generic application label.
        var application = currentLicense.LicenseVersion switch
        {
          LicenseVersion.V1 => @"Word 2000 or 2003",
          LicenseVersion.V2 => @"Word 2000",
          LicenseVersion.V3 => @"Word 2003",
          LicenseVersion.V4 => @"Word 2007 and later",
          LicenseVersion.V6 => @"Word 2007 and later",
          _ => @"Word",
        };

        var result = DialogHelper.ShowBox(owner, CreateExtendedNoKeyMessage(application), @"PerfectIt Edition Problem", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
        if (DialogHelper.IsYesOrOK(result))
        {
          var browse = BuyFromSiteWithDiscount(owner);
          // Yes opens the discounted purchase page; the result is Failure whether or not the page
          // opened, or Exception if Browse returned Left.
          return browse.Match(Right: _ => RegistrationResult.Failure<LicenseData>(), Left: RegistrationResult.Exception<LicenseData>);
        }

        return RegistrationResult.Failure<LicenseData>();
      }

      ShowErrorMessage(owner, NoKeyMessage);
      return RegistrationResult.Failure<LicenseData>();
    }

    /// <summary>
    /// A null or empty key fails here, so later steps can rely on a non-empty key.
    /// </summary>
    private static RegistrationResult<LicenseData> ValidateKey(Control owner, LicenseData currentLicense)
    {
      if (!string.IsNullOrEmpty(currentLicense.Key))
      {
        return RegistrationResult.ValidationPassed(currentLicense);
      }

      ShowErrorMessage(owner, NoAgreementMessage);
      return RegistrationResult.Failure<LicenseData>();

    }

    /// <summary>
    /// Email rule lives in IsEmailValid; on failure the user sees the blank-email text.
    /// </summary>
    private static RegistrationResult<LicenseData> ValidateActivationEmail(Control owner, LicenseData currentLicense)
    {

        if (currentLicense.IsEmailValid())
      {
        return RegistrationResult.ValidationPassed(currentLicense);
      }

      ShowErrorMessage(owner, BlankEmailMessage);
      return RegistrationResult.Failure<LicenseData>();
    }

    /// <summary>
    /// First link of the chain; a name rejected by IsNameValid stops activation before any other
    /// check.
    /// </summary>
    private static RegistrationResult<LicenseData> ValidateName(Control owner, LicenseData currentLicense)
    {
      if (currentLicense.IsNameValid())
      {
        return RegistrationResult.ValidationPassed(currentLicense);
      }

      ShowErrorMessage(owner, BlankNameMessage);
      return RegistrationResult.Failure<LicenseData>();
    }

    /// <summary>
    /// Shared box for the field checks, all titled alike with an exclamation icon; the DialogResult
    /// is returned but the callers ignore it.
    /// </summary>
    private static DialogResult ShowErrorMessage(Control owner, string message)
    {
      return DialogHelper.ShowBox(owner, message, @"Enter Licensing Details", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    public static bool IsNotActivated(IStyleService styleService, StyleId currentStyle, LicenseData currentLicense)
    {
      return !IsActivated(styleService, currentStyle, currentLicense);
    }

    /// <summary>
    /// Looks up the style definition and asks its global settings whether the licence's style locks
    /// unlock it.
    /// </summary>
    public static bool IsActivated(IStyleService styleService, StyleId currentStyle, LicenseData currentLicense)
    {
      var styleDefinitionResult = styleService.GetStyle(currentStyle);

      // An unknown style gives false; a null licence passes the default lock value, so only styles
      // unlocked without any licence pass.
      return styleDefinitionResult.Match(
        definition =>
          (definition.GlobalSettings).IsUnlocked(currentLicense == null ? default : currentLicense.GetStyleLocks()),
        () => false
        );
    }

    /// <summary>
    /// Opens the style-pack purchase page after showing the redirect notice; Left carries any
    /// exception raised by the browser service.
    /// </summary>
    public static Either<Exception, Unit> BuyFromSite(Control owner)
    {
      var browse = InternetBrowserService.Browse(owner, @"https://vendor.example/buy-a-style-pack/", VersionHelper.Name +
                                                              @" - Style Pack Purchase." + Environment.NewLine +
                                                              @"You will be redirected to our Style Pack purchase webpage.");
      return browse;
    }

    /// <summary>
    /// Like BuyFromSite but opens the discounted upgrade page used by the edition-mismatch prompt.
    /// </summary>
    public static Either<Exception, Unit> BuyFromSiteWithDiscount(Control owner)
    {
      var browse = InternetBrowserService.Browse(owner, @"https://vendor.example/buy-a-style-pack-with-a-discount/",
        VersionHelper.Name +
        @" - Style Pack Purchase." + Environment.NewLine +
        @"You will be redirected to our Style Pack purchase webpage.");
      return browse;
    }

    /// <summary>
    /// Opens the account login page, offered when the selected style is still locked.
    /// </summary>
    public static Either<Exception, Unit> OpenMembersArea(Control owner)
    {
      var browse = InternetBrowserService.Browse(owner, @"https://vendor.example/login",
        VersionHelper.Name +
        @" - Style Pack Purchase." + Environment.NewLine + @"You will be redirected to our Account Access webpage.");
      return browse;
    }
  }
}
