/*
 * Shows the dialog where the user enters name, email and licence key, passes them to
 * ActivationHelper, and acts on the typed result it returns. The constructor fills the boxes from
 * the current licence and builds captions from the application name. The click handlers, wired in
 * the designer part, do the rest. Success sets DialogResult.OK and closes; a failed or merely
 * validated result leaves the dialog open for another try; an exception or unknown result is
 * logged, sets HitError and closes. WndProc stops the window from being resized at its edges.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using PerfectIt.Helpers;
using PerfectIt.Licensing;
using TorvoTor.Licensing.Core;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.UI.Winforms.DataTypes;
using LanguageExt;

namespace PerfectIt
{
    public partial class ActivationForm : Form
    {
        /// <summary>
        /// Windows hit-test codes: 10 through 17 are the sizing edges and corners, and 18 is a
        /// plain border. WndProc uses this range.
        /// </summary>
        private const int WM_NCHITTEST = 0x84;

        private const int HTLEFT = 10;

        private const int HTBOTTOMRIGHT = 17;

        private const int HTBORDER = 18;

        private readonly ILoggerService _logger;

        private readonly ILicenseRegistration _licenseRegistration;

        private readonly ILicenseModel _licenseModel;

        private readonly ILicenseActivationService _licenseActivationService;

        private readonly IStyleService _styleService;

        private readonly StyleId _currentStyle;

        /// <summary>
        /// Tracing logger for ActivationForm, taken from the declaring type of the static
        /// initializer.
        /// </summary>
        private static LoggerAdapter Log = LogManagerAdapter.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by OnError and by a failed buy attempt, so the caller can tell an error close from
        /// Quit or a successful unlock.
        /// </summary>
        private bool _hitError;

        public bool HitError
        {
            get
            {
                return _hitError;
            }
            set
            {
                _hitError = value;
            }
        }

        public ILicenseModel LicenseModel => _licenseModel;

        /// <summary>
        /// featuresService is only read here for ApplicationName and is not stored or null-checked.
        /// </summary>
        public ActivationForm
        (ILoggerService logger,
            IFeaturesService featuresService,
            IStyleService styleService,
            ILicenseActivationService licenseActivationService,
            ILicenseRegistration licenseRegistration,
            ILicenseModel licenseModel,
            StyleId currentStyle)
        {
            // Parameter names and values are paired by position, so both arrays must keep the same
            // length and order.
            Log.TraceEnter("ActivationForm", null, new[]
            {
                "logger",
                "featuresService",
                "styleService",
                "licenseActivationService",
                "licenseRegistration",
                "licenseModel",
                "currentStyle"
            }, new object[]
            {
                logger,
                featuresService,
                styleService,
                licenseActivationService,
                licenseRegistration,
                licenseModel,
                currentStyle
            });
            long traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                // A null dependency throws ArgumentNullException, which the catch below traces and
                // rethrows.
                _logger = logger ?? throw new ArgumentNullException("logger");
                _styleService = styleService ?? throw new ArgumentNullException("styleService");
                _licenseActivationService = licenseActivationService ?? throw new ArgumentNullException("licenseActivationService");
                _licenseRegistration = licenseRegistration ?? throw new ArgumentNullException("licenseRegistration");
                _licenseModel = licenseModel ?? throw new ArgumentNullException("licenseModel");
                _currentStyle = currentStyle;
                // Must run before the lines below, because they write into controls that
                // InitializeComponent creates.
                InitializeComponent();
                // Name and email are prefilled from the current licence when there is one,
                // otherwise empty. The key box is always cleared.
                m_emailTextbox.Text = licenseModel.CurrentLicense?.Email ?? string.Empty;
                m_nameTextbox.Text = licenseModel.CurrentLicense?.Name ?? string.Empty;
                m_licenseKeyTextbox.Text = string.Empty;
                this.Text = "Licence Unlock " + featuresService.ApplicationName;
                m_activationReminderLabel.Text = "Activate " + featuresService.ApplicationName + "  with the licence information that you received when you bought it.";
                m_activationReminderLabel2.Text = "If you have not purchased a licence, click the 'Buy Online' button to get " + featuresService.ApplicationName + " and begin a new trial immediately. Or, visit the Word extensions installation instructions website for full details here: ";
            }
            catch (Exception ex)
            {
                // On failure the exception is traced in the return slot, then rethrown with its
                // original stack trace.
                object arg = ex;
                Log.TraceLeave("ActivationForm", null, traceStartTimestamp, Stopwatch.GetTimestamp(), new[]
                {
                    "__return__"
                }, new[]
                {
                    arg
                });
                throw;
            }

            Log.TraceLeave("ActivationForm", null, traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }

        protected override void WndProc(ref Message m)
        {
            // Default handling runs first, so m.Result holds the real hit-test code before it is
            // rewritten.
            base.WndProc(ref m);
            if (m.Msg == WM_NCHITTEST)
            {
                int hitTest = m.Result.ToInt32();
                // Example: the pointer on the right edge gives 11, which lies in 10..17 and
                // becomes 18. Windows then shows no resize cursor there. Caption and client hits
                // pass through unchanged.
                if (hitTest >= HTLEFT && hitTest <= HTBOTTOMRIGHT)
                {
                    m.Result = new IntPtr(HTBORDER);
                }
            }
        }

        private void m_buyButton_Click(object sender, EventArgs e)
        {
            // Only the exception side is handled. On success nothing happens and the form stays
            // open, so the key can be entered afterwards.
            ActivationHelper.BuyFromSite(this).IfLeft((Exception x) =>
            {
                _logger.LogDebug(x);
                HitError = true;
                Close();
                return Unit.Default;
            });
        }

        private void m_registerButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Text?.Trim() keeps a null Text as null instead of throwing, and strips
                // surrounding whitespace before activation.
                LicenseData licenseData = new LicenseData
                {
                    Name = m_nameTextbox.Text?.Trim(),
                    Email = m_emailTextbox.Text?.Trim(),
                    Key = m_licenseKeyTextbox.Text?.Trim()
                };
                
                switch (ActivationHelper.Activate(this, _licenseActivationService, _licenseRegistration, _licenseModel, _styleService, _currentStyle, licenseData))
                {
                    case Success<ILicenseModel> _:
                        OnActivated();
                        return;
                    case Failure<ILicenseModel> _:
                    // ValidationPassed is treated like Failure: the dialog stays open for another
                    // attempt.
                    case ValidationPassed<ILicenseModel> _:
                        OnNotActivated();
                        return;
                    case Exception<ILicenseModel> exception:
                        OnError(exception.Value);
                        return;
                }
                // Reached when the result matches none of the four handled types, including a null
                // result.
                OnError(new InvalidDataException("Unrecognised result"));
            }
            catch (Exception ex)
            {
                OnError(ex);
            }
        }

        private void m_cancelButton_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Deliberately does nothing, so the user can correct the fields and retry.
        /// </summary>
        private Unit OnNotActivated()
        {
            return Unit.Default;
        }

        private Unit OnActivated()
        {
            // DialogResult is set before Close, so a caller reading it after the dialog ends sees
            // OK.
            base.DialogResult = DialogResult.OK;
            Close();
            return Unit.Default;
        }

        private Unit OnError(Exception e)
        {
            // Closes without setting DialogResult. HitError is the signal the caller must check.
            _logger.LogDebug(e);
            HitError = true;
            Close();
            return Unit.Default;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
