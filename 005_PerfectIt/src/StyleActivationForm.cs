/*
 * Shows a modal dialog that collects a licence key to activate one style. It pairs the key with
 * the name and email of the current licence and hands all three to ActivationHelper.Activate. The
 * result's type decides the outcome. Success closes with DialogResult.OK, and an exception,
 * whether returned or thrown, is logged, sets HitError and closes the dialog. Other results leave
 * the dialog open for another attempt. The other two buttons either close with DialogResult.Cancel
 * or open the members area. The window procedure turns border hit-tests into caption hits, so the
 * dialog can be dragged but not resized.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.Licensing.Core;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.PerfectIt.UI.Winforms.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using PerfectIt.Licensing;
using PerfectIt.Helpers;

namespace PerfectIt
{
    /// <summary>
    /// Dialog to enter a license key to activate a style.
    /// </summary>
    public class StyleActivationForm : Form
    {
        #region Constructors

        /// <summary>
        /// Create the dialog box.
        /// </summary>
        /// <param name="styleService">
        /// The style service used during activation.
        /// </param>
        /// <param name="licenseActivationService">
        /// Performs the activation request.
        /// </param>
        public StyleActivationForm(
            ILoggerService logger,
            TorvoTor.PerfectIt.Core.IFeaturesService featuresService,
            IStyleService styleService,
            ILicenseActivationService licenseActivationService,
            ILicenseRegistration licenseRegistration,
            ILicenseModel licenseModel,
            StyleId currentStyle)
        {
            // Logs entry with every constructor argument. It is paired with a TraceLeave on both
            // the normal and the exception path, so each entry has a matching exit carrying start
            // and end timestamps.
            tracer.TraceEnter(
                nameof(StyleActivationForm),
                null,
                new[]
                {
                    nameof(logger),
                    nameof(featuresService),
                    nameof(styleService),
                    nameof(licenseActivationService),
                    nameof(licenseRegistration),
                    nameof(licenseModel),
                    nameof(currentStyle),
                },
                new object[]
                {
                    logger,
                    featuresService,
                    styleService,
                    licenseActivationService,
                    licenseRegistration,
                    licenseModel,
                    currentStyle,
                });

            // Holds a raw tick count, not a Stopwatch instance. Both start and end ticks go to
            // TraceLeave.
            var stopWatch = System.Diagnostics.Stopwatch.GetTimestamp();

            try
            {
                // Dependencies are null-checked before InitializeComponent, so a missing service
                // fails before any control is built. featuresService is not stored and is used
                // only for the window title below.
                this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
                this.styleService = styleService ?? throw new ArgumentNullException(nameof(styleService));
                this.licenseActivationService = licenseActivationService ?? throw new ArgumentNullException(nameof(licenseActivationService));
                this.licenseRegistration = licenseRegistration ?? throw new ArgumentNullException(nameof(licenseRegistration));
                this.licenseModel = licenseModel ?? throw new ArgumentNullException(nameof(licenseModel));
                this.currentStyle = currentStyle;

                // Must run before the lines below, because Key_TextBox and Message_Label are
                // created here. Touching them earlier would throw NullReferenceException.
                this.InitializeComponent();

                // Name and email come from the current licence, or are empty when there is none.
                // They are never shown in the dialog but are sent with whatever key the user
                // types.
                this.userEmail = licenseModel.CurrentLicense?.Email ?? string.Empty;
                this.userName = licenseModel.CurrentLicense?.Name ?? string.Empty;

                this.Key_TextBox.Text = licenseModel.CurrentLicense?.Key ?? string.Empty;

                // Replaces the designer title "Activate " with the style's display name and the
                // application name.
                this.Text = "Activate " + StyleNameHelper.GetDisplayName(currentStyle) + " style for " + featuresService.ApplicationName;

                this.Message_Label.Text = "You did not enter a valid, current email and/or key. Please enter a new key.";
                this.Key_TextBox.Text = string.Empty;
            }
            catch (Exception e)
            {
                // The exception is recorded as the exit value before the rethrow, so callers still
                // receive the original exception with its stack trace.
                tracer.TraceLeave(
                    nameof(StyleActivationForm),
                    null,
                    stopWatch,
                    System.Diagnostics.Stopwatch.GetTimestamp(),
                    new[] { nameof(e) },
                    new object[] { e });
                throw;
            }

            tracer.TraceLeave(
                nameof(StyleActivationForm),
                null,
                stopWatch,
                System.Diagnostics.Stopwatch.GetTimestamp(),
                null,
                null);
        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// Static, so one tracer is shared by every instance of the dialog.
        /// </summary>
        private static LoggerAdapter tracer = LogManagerAdapter.GetLogger(typeof(StyleActivationForm));

        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILoggerService logger;

        private readonly PerfectIt.Licensing.ILicenseActivationService licenseActivationService;

        private readonly IStyleService styleService;

        private readonly ILicenseRegistration licenseRegistration;

        private readonly ILicenseModel licenseModel;

        private readonly string userEmail;

        private readonly TorvoTor.PerfectIt.DataTypes.Styles.StyleId currentStyle;

        private readonly string userName;

        /// <summary>
        /// Member variable in which we store whether there was an error while
        /// activating or opening the members area.
        /// </summary>
        private bool hitError;

        #endregion Fields

        #region Properties

        /// <summary>
        /// A flag to indicate whether there was an error while activating or
        /// opening the members area.
        /// </summary>
        public bool HitError
        {
            // Set to true by ActivationFailed and by the members-area error handler. It is never
            // reset to false inside this class.
            get => this.hitError;
            set => this.hitError = value;
        }

        /// <summary>
        /// Returns the same instance given to the constructor, which Activate_Click also passes to
        /// ActivationHelper.Activate.
        /// </summary>
        public ILicenseModel LicenseModel => this.licenseModel;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Stop the form being resized.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m.Msg == 0x84) // WM_NCHITTEST message
            {
                // base.WndProc has already computed the hit-test code, so it must run first. Codes
                // 10 through 17 are the Win32 border and corner codes; for example, a drag on the
                // bottom-right corner returns 17 and is rewritten so the window moves instead.
                int index = m.Result.ToInt32();

                // If they tried to drag-resize by catching the window edge
                // then set the result to indicate they are dragging the window instead
                if ((index >= 10 && index <= 17))
                    m.Result = (IntPtr)18; // HTCAPTION
            }
        }

        /// <summary>
        /// Event handler for when the user has clicked the Activate/OK button.
        /// </summary>
        /// <param name="sender">
        /// The object raising the event.
        /// </param>
        /// <param name="e">
        /// The event arguments (not used).
        /// </param>
        private void Activate_Click(object sender, EventArgs e)
        {
            try
            {
                // Each value is trimmed, so a key typed as " ABC " is sent as "ABC". The
                // null-conditional operator keeps a null value null instead of throwing.
                var licenseData = new TorvoTor.Licensing.DataTypes.LicenseData
                {
                    Name = this.userName?.Trim(),
                    Email = this.userEmail?.Trim(),
                    Key = this.Key_TextBox.Text?.Trim(),
                };

                // Any exception thrown by this call or by the handlers below reaches the catch.
                // There it is handled the same way as an Exception result.
                RegistrationResult<ILicenseModel> activationResult = ActivationHelper.Activate(
                    this,
                    this.licenseActivationService,
                    this.licenseRegistration,
                    this.licenseModel,
                    this.styleService,
                    this.currentStyle,
                    licenseData);

                // Only Success closes the dialog with OK. Failure and ValidationPassed both leave
                // it open with the message unchanged, so the user can edit the key and press
                // Activate again.
                switch (activationResult)
                {
                    case Success<ILicenseModel> _:
                        ActivationSucceeded();
                        break;
                    
                    case Failure<ILicenseModel> _:
                        ActivationCanceledOrFailed();
                        break;
                    
                    case ValidationPassed<ILicenseModel> _:
                        ActivationCanceledOrFailed();
                        break;
                    
                    // The Exception result carries its exception in Value, which takes the same
                    // logging and closing path as a thrown exception.
                    case Exception<ILicenseModel> ex:
                        ActivationFailed(ex.Value);
                        break;
                    
                    // Any other result subtype is reported through ActivationFailed with an
                    // InvalidDataException, so the dialog still closes with HitError set.
                    default:
                        ActivationFailed(new InvalidDataException(
                            "Result type should be one of Success, Failure or Exception"
                        ));
                        break;
                }
            }
            catch (Exception ex)
            {
                ActivationFailed(ex);
            }
        }
        
        /// <summary>
        /// Does nothing. It returns Unit only so that all outcome handlers share the same shape.
        /// </summary>
        private LanguageExt.Unit ActivationCanceledOrFailed()
        {
            return LanguageExt.Unit.Default;
        }

        private LanguageExt.Unit ActivationSucceeded()
        {
            // DialogResult is set before Close, so the caller of ShowDialog receives OK.
            DialogResult = DialogResult.OK;
            Close();
            return LanguageExt.Unit.Default;
        }

        /// <summary>
        /// Leaves DialogResult unset, as the Continue trial button's close does not return OK
        /// either. HitError is what distinguishes an error from that button.
        /// </summary>
        private LanguageExt.Unit ActivationFailed(Exception e)
        {
            // The exception is logged only at debug level and is not shown to the user.
            this.logger.LogDebug(e);
            this.HitError = true;
            Close();
            return LanguageExt.Unit.Default;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// True if the Form is managing the dispose, false if direct code is responsible.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless container-owned components exist. The check avoids a
            // NullReferenceException, leaving only base.Dispose to run.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Email_Label = new System.Windows.Forms.Label();
            this.Key_TextBox = new TorvoTor.Controls.ExTextBox();
            this.Message_Label = new System.Windows.Forms.Label();
            this.Activate_btn = new System.Windows.Forms.Button();
            this.Cancel_btn = new System.Windows.Forms.Button();
            this.buy_btn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Email_Label
            // 
            this.Email_Label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Email_Label.AutoSize = true;
            this.Email_Label.Location = new System.Drawing.Point(11, 59);
            this.Email_Label.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Email_Label.Name = "Email_Label";
            this.Email_Label.Size = new System.Drawing.Size(64, 15);
            this.Email_Label.TabIndex = 19;
            this.Email_Label.Text = "Enter key:";
            // 
            // Key_TextBox
            // 
            this.Key_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Key_TextBox.BackColor = System.Drawing.SystemColors.Window;
            this.Key_TextBox.BorderColor = System.Drawing.Color.DarkGray;
            this.Key_TextBox.ErrorBorder = false;
            this.Key_TextBox.Location = new System.Drawing.Point(85, 55);
            this.Key_TextBox.Margin = new System.Windows.Forms.Padding(2);
            this.Key_TextBox.MultiLine = false;
            this.Key_TextBox.Name = "TXT_User_key";
            this.Key_TextBox.Padding = new System.Windows.Forms.Padding(5);
            this.Key_TextBox.Size = new System.Drawing.Size(398, 26);
            this.Key_TextBox.TabIndex = 18;
            // 
            // Message_Label
            // 
            this.Message_Label.AutoSize = true;
            this.Message_Label.Location = new System.Drawing.Point(11, 16);
            this.Message_Label.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Message_Label.Name = "label3";
            this.Message_Label.Size = new System.Drawing.Size(457, 15);
            this.Message_Label.TabIndex = 20;
            this.Message_Label.Text = "You did not enter a valid, current email and/or key. Please enter a new key.";
            // 
            // Activate_btn
            // 
            this.Activate_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Activate_btn.Location = new System.Drawing.Point(85, 92);
            this.Activate_btn.Margin = new System.Windows.Forms.Padding(2);
            this.Activate_btn.Name = "Activate_btn";
            this.Activate_btn.Size = new System.Drawing.Size(130, 30);
            this.Activate_btn.TabIndex = 21;
            this.Activate_btn.Text = "Activate";
            this.Activate_btn.UseVisualStyleBackColor = true;
            this.Activate_btn.Click += this.Activate_Click;
            // 
            // Cancel_btn
            // 
            this.Cancel_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel_btn.Location = new System.Drawing.Point(353, 92);
            this.Cancel_btn.Margin = new System.Windows.Forms.Padding(2);
            this.Cancel_btn.Name = "Cancel_btn";
            this.Cancel_btn.Size = new System.Drawing.Size(130, 30);
            this.Cancel_btn.TabIndex = 22;
            this.Cancel_btn.Text = "Continue trial";
            this.Cancel_btn.UseVisualStyleBackColor = true;
            this.Cancel_btn.Click += (s,e) =>
                                     {
                                         DialogResult = DialogResult.Cancel;
                                         Close();
                                     };
            // 
            // buy_btn
            // 
            this.buy_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buy_btn.Location = new System.Drawing.Point(219, 92);
            this.buy_btn.Margin = new System.Windows.Forms.Padding(2);
            this.buy_btn.Name = "buy_btn";
            this.buy_btn.Size = new System.Drawing.Size(130, 30);
            this.buy_btn.TabIndex = 23;
            this.buy_btn.Text = "Try in new tab";
            this.buy_btn.UseVisualStyleBackColor = true;
            this.buy_btn.Click += (s, e) => ActivationHelper.OpenMembersArea(this)
                                                             .IfLeft(
                                                                 ex =>
                                                                 {
                                                                     this.logger.LogDebug(ex);
                                                                     this.HitError = true;
                                                                     Close();
                                                                     return LanguageExt.Unit.Default;
                                                                 });
            // 
            // StyleActivationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(494, 133);
            this.ControlBox = false;
            this.Controls.Add(this.buy_btn);
            this.Controls.Add(this.Cancel_btn);
            this.Controls.Add(this.Activate_btn);
            this.Controls.Add(this.Message_Label);
            this.Controls.Add(this.Email_Label);
            this.Controls.Add(this.Key_TextBox);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "StyleActivationForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Activate ";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Methods

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips straight to
        /// base.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label Email_Label;
        private TorvoTor.Controls.ExTextBox Key_TextBox;
        private System.Windows.Forms.Label Message_Label;
        private System.Windows.Forms.Button Activate_btn;
        private System.Windows.Forms.Button Cancel_btn;
        private System.Windows.Forms.Button buy_btn;
    }
}
