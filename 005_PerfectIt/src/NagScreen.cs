/*
 * Shows a licensing reminder dialog. Its texts come from a model built for the given nag type and
 * license state, and its four buttons are placed in one of four rotating orders. The constructor
 * fills the labels and places the buttons. On load, the two trial nag types flash the warning
 * label for about four seconds with two buttons disabled, and then focus settles on one button.
 * The buttons end the dialog with OK or Abort, open a purchase URL, or run a nested activation
 * dialog. Failures while loading, activating or opening the URL are logged and reported through
 * HitError, and then the form closes.
 */
using TorvoTor.Controls.Helpers;
using TorvoTor.Licensing.Core;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using PerfectIt.DataTypes;
using PerfectIt.Helpers;
using PerfectIt.Licensing;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Timer = System.Timers.Timer;

namespace PerfectIt
{
    public class NagScreen : Form
    {
        #region Instance variables

        private readonly ILoggerService logger;

        private readonly ILicenseRegistration licenseRegistration;

        private readonly ILicenseModel licenseModel;

        private readonly ILicenseActivationService licenseActivationService;

        private readonly IFeaturesService featuresService;

        private readonly IStyleService styleService;

        /// <summary>
        /// True only for ActiveTrial, SubscriptionExpiring and GracePeriodExpiring.
        /// </summary>
        private readonly Boolean activateButtonEnabled;

        /// <summary>
        /// Decides the model texts, the purchase URL, the button order, whether the label flashes
        /// and which button gets focus.
        /// </summary>
        private readonly NagType nagType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean hitError;

        private System.ComponentModel.IContainer components = null;
        private PictureBox PicturePartnersIcon;
        private Button btnActivate;
        private Label lbBuyPerfectIt;
        private Button btnClose2;
        private Button btnClose;
        private Label LblDaysLeft;
        private Button btnContinue;
        private Label lblRights;
        private Label lblHp;
        #endregion


        /// <summary>
        /// InitializeComponent runs first so that every control exists before its text and position
        /// are set. Every service must be non-null, or ArgumentNullException is thrown. The two
        /// labels are re-parented onto the picture box so their transparent backgrounds show the
        /// image. Their Location is then measured from the picture box's corner, not the form's.
        /// </summary>
        public NagScreen(NagType nagType, ILoggerService logger, IFeaturesService featuresService, IStyleService styleService, ILicenseActivationService licenseActivationService, ILicenseRegistration licenseRegistration, ILicenseModel licenseModel)
        {
            InitializeComponent();
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.styleService = styleService ?? throw new ArgumentNullException(nameof(styleService));
            this.featuresService = featuresService ?? throw new ArgumentNullException(nameof(featuresService));
            this.licenseRegistration = licenseRegistration ?? throw new ArgumentNullException(nameof(licenseRegistration));
            this.licenseModel = licenseModel ?? throw new ArgumentNullException(nameof(licenseModel));
            this.licenseActivationService = licenseActivationService ?? throw new ArgumentNullException(nameof(licenseActivationService));
            this.nagType = nagType;
            lblRights.Parent = PicturePartnersIcon;
            lblRights.BackColor = Color.Transparent;
            lblHp.Parent = PicturePartnersIcon;
            lblHp.BackColor = Color.Transparent;
            activateButtonEnabled = nagType == NagType.ActiveTrial || nagType == NagType.SubscriptionExpiring || nagType == NagType.GracePeriodExpiring;

            NagScreenModel nagScreenModel = NagScreenHelpers.GenerateNagScreenModel(this.nagType, licenseModel);
            LblDaysLeft.Text = nagScreenModel.DaysLeftMessage;
            lbBuyPerfectIt.Text = nagScreenModel.WarningText.IfNone(string.Empty);
            lbBuyPerfectIt.Visible = nagScreenModel.WarningText.IsSome;
            btnContinue.Text = nagScreenModel.BuyButtonText;
            btnActivate.Text = nagScreenModel.UseTrialButtonText;
            // This only holds until NagScreen_Load, which resets Enabled from
            // activateButtonEnabled.
            btnActivate.Enabled = nagScreenModel.TrialButtonEnabled;
            lblRights.Text = nagScreenModel.LicenseStatusText;
            lblHp.Text = nagScreenModel.LicenseCTAText;
            PositionButtonsRandomly(nagType);
            btnContinue.Focus();
        }

        #region Private methods

        /// <summary>
        /// Random.Next(1, 5) yields 1 to 4 with equal odds. Subscription and grace-period nag types
        /// always take case 1, so their order is fixed: btnClose, btnClose2, btnContinue,
        /// btnActivate from left to right. Cases 2 to 4 rotate the same four slots. For example,
        /// case 2 puts btnClose rightmost and shifts the other three one slot left.
        /// </summary>
        private void PositionButtonsRandomly(NagType nagType)
        {
            var random = new Random();
            Int32 randomNumber = random.Next(1, 5);

            // Work out the location of the nag screen buttons
            var (leftMostButtonLeft, secondButtonLeft, thirdButtonLeft , fourthButtonLeft) = GetButtonLocations();

            if (randomNumber == 1 || nagType == NagType.SubscriptionExpiring || nagType == NagType.GracePeriodExpiring || nagType == NagType.GracePeriodExpired)
            {
                PositionButtonsIfDisplayingTrialScreen(leftMostButtonLeft, secondButtonLeft, thirdButtonLeft, fourthButtonLeft);
            }
            else if (randomNumber == 2)
            {
                PositionButtonsIfRequired(fourthButtonLeft, leftMostButtonLeft, secondButtonLeft, thirdButtonLeft);
            }
            else if (randomNumber == 3)
            {
                PositionButtonsIfRequired(thirdButtonLeft, fourthButtonLeft, leftMostButtonLeft, secondButtonLeft);
            }
            else if (randomNumber == 4)
            {
                PositionButtonsIfRequired(secondButtonLeft, thirdButtonLeft, fourthButtonLeft, leftMostButtonLeft);
            }
        }

        /// <summary>
        /// Spreads four equal-width slots evenly across the picture box, using btnActivate's
        /// current width for all four. At the designer sizes (picture left 12, width 420, button
        /// 100), padding is (420 - 400) / 3 = 6 by integer division, which gives lefts of 12, 118,
        /// 226 and 332. The tuple is ordered left to right, even though its third value comes from
        /// locationOfFourthButton.
        /// </summary>
        private (int leftMostButtonLeft, int secondButtonLeft, int thirdButtonLeft, int fourthButtonLeft) GetButtonLocations()
        {
            int buttonWidth = btnActivate.Width;
            int locationOfLeftMostButton = PicturePartnersIcon.Left;
            int locationOfRiughtMostButton = PicturePartnersIcon.Left + PicturePartnersIcon.Width - buttonWidth;

            int padding = (PicturePartnersIcon.Width - 4 * buttonWidth) / 3;

            int locationOfFourthButton = locationOfRiughtMostButton - buttonWidth - padding;
            int locationOfSecondButton = locationOfLeftMostButton + buttonWidth + padding;
            
            return (locationOfLeftMostButton, locationOfSecondButton, locationOfFourthButton, locationOfRiughtMostButton);
        }

        /// <summary>
        /// Assigns left edges only; the tops keep their designer values. Its body is the same as
        /// PositionButtonsIfDisplayingTrialScreen; only the parameter names differ.
        /// </summary>
        private void PositionButtonsIfRequired(int btnClosePositionLeft, int btnClosePositionLeft2, int btnContinueLeftValue, int btnActivatePositionLeft)
        {
            btnClose.Left = btnClosePositionLeft;
            btnClose2.Left = btnClosePositionLeft2;
            btnContinue.Left = btnContinueLeftValue;
            btnActivate.Left = btnActivatePositionLeft;
        }

        private void PositionButtonsIfDisplayingTrialScreen(int btnCloseLeft, int btnClose2Left, int btnContinueLeft, int btnActivateLeft)
        {
            btnClose.Left = btnCloseLeft;
            btnClose2.Left = btnClose2Left;
            btnContinue.Left = btnContinueLeft;
            btnActivate.Left = btnActivateLeft;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Lets code holding the form learn, after it closes, that loading, activation or opening
        /// the purchase URL failed.
        /// </summary>
        public Boolean HitError
        {
            get { return hitError; }
            set { hitError = value; }
        }
        #endregion

        #region UI event handlers

        /// <summary>
        /// Bound to btnActivate's Click in InitializeComponent; ends the dialog with OK.
        /// </summary>
        void OnContinueClick(Object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Bound to btnClose2. Sets Abort without calling Close and relies on a modal dialog
        /// closing itself once DialogResult is not None.
        /// </summary>
        void OnCloseClick(Object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
        }

        /// <summary>
        /// Bound to btnClose. Runs the activation dialog modally with the same services and
        /// StyleId.Empty, and the using block disposes it on every path. The OK check and the
        /// HitError check are independent, so one activation dialog can leave this form with both
        /// OK and HitError set. Any exception, including one from the activation dialog's
        /// constructor, is logged as critical and ends in the same HitError close.
        /// </summary>
        void OnActivateClick(Object sender, EventArgs e)
        {
            try
            {
                using (ActivationForm activationForm = new ActivationForm(logger, featuresService, styleService, licenseActivationService, licenseRegistration, licenseModel, StyleId.Empty))
                {
                    if (activationForm.ShowDialog().IsYesOrOK())
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }

                    if (activationForm.HitError)
                    {
                        // trigger the license message screen to show
                        HitError = true;
                        Close();
                    }
                }
            }
            catch (Exception exception)
            {
                logger.LogCritical(exception);

                // license message screen
                HitError = true;
                Close();
            }
        }

        /// <summary>
        /// Makes closing the form report the same Abort result as btnClose2.
        /// </summary>
        void OnNagScreenFormClosed(Object sender, FormClosedEventArgs e)
        {
            OnCloseClick(sender, e);
        }

        /// <summary>
        /// Bound to btnContinue. Opens the purchase URL for the current nag type through
        /// Process.Start. Win32Exception is caught before the general handler. With the matched
        /// error code, its message is shown in a box; any other code is dropped without closing the
        /// form. All other exceptions are logged and end the form with HitError.
        /// </summary>
        void OnBuyNowClick(Object sender, EventArgs e)
        {
            try
            {
                String url = NagScreenHelpers.GetBuyNowUrl(nagType);
                Process.Start(url);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                if (ex.ErrorCode == -2147467259)
                {
                    // PerfectIt-604: if there is a problem opening the browser
                    // then show a message box
                    DialogHelper.ShowBox(this, ex.Message, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
            catch (Exception exception)
            {
                logger.LogDebug(exception);

                // trigger the license message screen to show
                HitError = true;
                Close();
            }
        }

        // Following code allows the form to be draggable from anywhere on the form 
        protected override void WndProc(ref Message m)
        {
            // Base processing must run first so that m.Result holds the default hit-test answer
            // inspected below.
            base.WndProc(ref m);

            if (m.Msg == 0x84)
            {  // Trap WM_NCHITTEST windows message.
                var pos = m.Result.ToInt32();
                // Only results 10 to 17 are replaced; every other result passes through unchanged.
                bool isPossibleClientArea = pos >= 10 && pos <= 17;
                if (isPossibleClientArea)
                {
                    m.Result = new IntPtr(18); // Pretend, that we are always in the caption area (https://msdn.microsoft.com/en-us/library/windows/desktop/ms645618(v=vs.85).aspx)
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Show() displays the form at once, before the flashing loop blocks. For ActiveTrial and
        /// ExpiredTrial, btnActivate and btnClose2 are disabled while lbBuyPerfectIt toggles 8
        /// times at 500 ms, which blocks the UI thread for about four seconds. DoEvents lets queued
        /// messages be handled between sleeps, including clicks on the buttons that are still
        /// enabled.
        /// </summary>
        private void NagScreen_Load(object sender, EventArgs e)
        {
            try
            {
                // It is important that we show the nag immediately in case this is from a timer running it and we want
                // to cancel it
                Show();

                btnClose.Enabled = true;

                if (nagType == NagType.ActiveTrial || nagType == NagType.ExpiredTrial)
                {
                    Timer labelPanelFlashLogoTimer = new Timer();
                    btnActivate.Enabled = false;
                    btnClose2.Enabled = false;
                    // Paints the disabled buttons before the first sleep, since no messages are
                    // pumped until DoEvents.
                    Refresh();
                    for (int i = 0; i < 8; i++)
                    {
                        labelPanelFlashLogoTimer.Interval = 500;
                        labelPanelFlashLogoTimer.Start();
                        Thread.Sleep(500);
                        lbBuyPerfectIt.Visible = !lbBuyPerfectIt.Visible;
                        Application.DoEvents();
                    }
                }

                // Eight toggles end at the starting visibility, but the label is forced visible
                // anyway. This also applies to nag types that skipped the loop and whose model had
                // no warning text.
                lbBuyPerfectIt.Visible = true;
                // Replaces the model's TrialButtonEnabled with the rule computed in the
                // constructor.
                btnActivate.Enabled = activateButtonEnabled;
                btnClose2.Enabled = true;
                // Grace-period nags focus btnClose, which runs the activation dialog. The rest
                // focus btnContinue, which opens the purchase URL.
                if (nagType == NagType.GracePeriodExpiring || nagType == NagType.GracePeriodExpired)
                {
                    btnClose.Focus();
                }
                else
                {
                    btnContinue.Focus();
                }
            }
            catch (Exception exception)
            {
                logger.LogDebug(exception);

                // trigger the license message screen to show
                HitError = true;
                Close();
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// Click handlers are bound by method, not by button name: btnActivate runs
        /// OnContinueClick, btnClose runs OnActivateClick, btnContinue runs OnBuyNowClick and
        /// btnClose2 runs OnCloseClick. Names and initial texts come from StringResources by
        /// numeric id, and the constructor replaces the texts of all but btnClose and btnClose2.
        /// AutoScaleMode.Dpi can rescale these sizes, so live widths may differ from the values
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            btnActivate = new Button();
            lbBuyPerfectIt = new Label();
            btnClose2 = new Button();
            btnClose = new Button();
            LblDaysLeft = new Label();
            btnContinue = new Button();
            PicturePartnersIcon = new PictureBox();
            lblRights = new Label();
            lblHp = new Label();
            ((ISupportInitialize)PicturePartnersIcon).BeginInit();
            SuspendLayout();
            // 
            // btnActivate
            // 
            btnActivate.Location = new Point(331, 322);
            btnActivate.Margin = new Padding(2);
            btnActivate.Name = StringResources.GetString(564436191);
            btnActivate.Size = new Size(100, 30);
            btnActivate.TabIndex = 1;
            btnActivate.Text = StringResources.GetString(564430856);
            btnActivate.UseVisualStyleBackColor = true;
            btnActivate.Click += new EventHandler(OnContinueClick);
            // 
            // lbBuyPerfectIt
            // 
            lbBuyPerfectIt.Font = new Font(StringResources.GetString(564397807), 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lbBuyPerfectIt.Location = new Point(12, 288);
            lbBuyPerfectIt.Margin = new Padding(2, 0, 2, 0);
            lbBuyPerfectIt.Name = StringResources.GetString(564436162);
            lbBuyPerfectIt.Size = new Size(421, 20);
            lbBuyPerfectIt.TabIndex = 6;
            lbBuyPerfectIt.Text = StringResources.GetString(564436151);
            lbBuyPerfectIt.TextAlign = ContentAlignment.TopCenter;
            // 
            // btnClose2
            // 
            btnClose2.Location = new Point(121, 322);
            btnClose2.Margin = new Padding(2);
            btnClose2.Name = StringResources.GetString(564436347);
            btnClose2.Size = new Size(99, 30);
            btnClose2.TabIndex = 7;
            btnClose2.Text = StringResources.GetString(564409683);
            btnClose2.UseVisualStyleBackColor = true;
            btnClose2.Click += new EventHandler(OnCloseClick);
            // 
            // btnClose
            // 
            btnClose.Location = new Point(226, 322);
            btnClose.Margin = new Padding(2);
            btnClose.Name = StringResources.GetString(564436330);
            btnClose.Size = new Size(99, 30);
            btnClose.TabIndex = 8;
            btnClose.Text = StringResources.GetString(564436305);
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += new EventHandler(OnActivateClick);
            // 
            // LblDaysLeft
            // 
            LblDaysLeft.Cursor = Cursors.AppStarting;
            LblDaysLeft.Font = new Font(StringResources.GetString(564397807), 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            LblDaysLeft.Location = new Point(9, 268);
            LblDaysLeft.Margin = new Padding(2, 0, 2, 0);
            LblDaysLeft.Name = StringResources.GetString(564436302);
            LblDaysLeft.Size = new Size(421, 20);
            LblDaysLeft.TabIndex = 9;
            LblDaysLeft.Text = StringResources.GetString(564436274);
            LblDaysLeft.TextAlign = ContentAlignment.TopCenter;
            // 
            // btnContinue
            // 
            btnContinue.Location = new Point(16, 322);
            btnContinue.Margin = new Padding(2);
            btnContinue.Name = StringResources.GetString(564397581);
            btnContinue.Size = new Size(99, 30);
            btnContinue.TabIndex = 10;
            btnContinue.Text = StringResources.GetString(564430874);
            btnContinue.UseVisualStyleBackColor = true;
            btnContinue.Click += new EventHandler(OnBuyNowClick);
            // 
            // PicturePartnersIcon
            // 
            PicturePartnersIcon.Image = ResourceAccessor.GetBitmap();
            PicturePartnersIcon.Location = new Point(12, 12);
            PicturePartnersIcon.Margin = new Padding(2);
            PicturePartnersIcon.Name = StringResources.GetString(564436229);
            PicturePartnersIcon.Size = new Size(420, 240);
            PicturePartnersIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            PicturePartnersIcon.TabIndex = 0;
            PicturePartnersIcon.TabStop = false;
            // 
            // lblRights
            // 
            lblRights.BackColor = Color.Transparent;
            lblRights.Font = new Font(StringResources.GetString(564397807), 14F);
            lblRights.Location = new Point(46, 103);
            lblRights.Margin = new Padding(2, 0, 2, 0);
            lblRights.Name = StringResources.GetString(564436466);
            lblRights.Size = new Size(336, 29);
            lblRights.TabIndex = 11;
            lblRights.Text = StringResources.GetString(564431662);
            // 
            // lblHp
            // 
            lblHp.BackColor = Color.Transparent;
            lblHp.Font = new Font(StringResources.GetString(564397807), 14F);
            lblHp.Location = new Point(46, 135);
            lblHp.Margin = new Padding(2, 0, 2, 0);
            lblHp.Name = StringResources.GetString(564436445);
            lblHp.Size = new Size(336, 77);
            lblHp.TabIndex = 12;
            lblHp.Text = StringResources.GetString(564436419);
            // 
            // NagScreen
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(446, 364);
            ControlBox = false;
            Controls.Add(lblHp);
            Controls.Add(lblRights);
            Controls.Add(btnContinue);
            Controls.Add(LblDaysLeft);
            Controls.Add(btnClose);
            Controls.Add(btnClose2);
            Controls.Add(lbBuyPerfectIt);
            Controls.Add(btnActivate);
            Controls.Add(PicturePartnersIcon);
            Cursor = Cursors.Default;
            Font = new Font(StringResources.GetString(564397807), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Margin = new Padding(2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringResources.GetString(564436357);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = StringResources.GetString(564405931);
            Load += new EventHandler(NagScreen_Load);
            ((ISupportInitialize)PicturePartnersIcon).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
