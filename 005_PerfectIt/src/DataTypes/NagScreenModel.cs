/*
 * Holds the texts and one flag for a licence reminder screen as an immutable value; deriving from
 * Record<NagScreenModel> gives it value equality over its properties.
 */
using LanguageExt;

namespace PerfectIt.DataTypes
{
    public class NagScreenModel : Record<NagScreenModel>
    {
        /// <summary>
        /// Arguments are stored by position: MessageLine1 goes to DaysLeftMessage, HyperlinkText to
        /// BuyButtonText, RenewText to UseTrialButtonText, ShowBuyNowButton to TrialButtonEnabled,
        /// NegativeButtonText to LicenseStatusText and PositiveButtonText to LicenseCTAText.
        /// </summary>
        public NagScreenModel(string MessageLine1, Option<string> MessageLine2, string HyperlinkText, string RenewText, bool ShowBuyNowButton, string NegativeButtonText, string PositiveButtonText)
        {
            DaysLeftMessage = MessageLine1;
            WarningText = MessageLine2;
            BuyButtonText = HyperlinkText;
            UseTrialButtonText = RenewText;
            TrialButtonEnabled = ShowBuyNowButton;
            LicenseStatusText = NegativeButtonText;
            LicenseCTAText = PositiveButtonText;
        }

        public string DaysLeftMessage { get; private set; }

        /// <summary>
        /// None when no second line of text is supplied.
        /// </summary>
        public Option<string> WarningText { get; private set; }

        public string BuyButtonText { get; private set; }

        public string UseTrialButtonText { get; private set; }

        public bool TrialButtonEnabled { get; private set; }

        public string LicenseStatusText { get; private set; }

        public string LicenseCTAText { get; private set; }

        /// <summary>
        /// Factory whose parameter names follow the properties, passing them to the constructor in
        /// the same order.
        /// </summary>
        public static NagScreenModel New(string daysLeftMessage, Option<string> warningText, string buyButtonText, string useTrialButtonText, bool trialButtonEnabled, string licenseStatusText, string licenseCTAText) =>
            new NagScreenModel(daysLeftMessage, warningText, buyButtonText, useTrialButtonText, trialButtonEnabled, licenseStatusText, licenseCTAText);
    }
}
