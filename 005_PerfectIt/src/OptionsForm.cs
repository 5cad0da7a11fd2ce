/*
 * Shows the user preferences in a tabbed dialog and saves them back. The constructor reads
 * UserPreferences, copies each value into a control and puts the application name into label
 * texts. The handler wired to the OK button copies the controls back into the same preferences
 * object and writes it, while the Cancel handler only closes. WndProc stops mouse resizing.
 */
using System;
using System.Windows.Forms;
using TorvoTor.Logging.NLog.Tracer;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.DataTypes;
using PerfectIt.Preferences;

namespace PerfectIt
{
   public partial class OptionsForm : Form
   {
      /// <summary>
      /// Win32 hit-test codes: HTLEFT through HTBOTTOMRIGHT cover every resize edge and corner.
      /// </summary>
      private const int WM_NCHITTEST = 0x84;
      private const int HTLEFT = 10;
      private const int HTBOTTOMRIGHT = 17;
      private const int HTBORDER = 18;

      private readonly IFeaturesService _feature_service;
      private readonly UserPreferences _user_preferences;
      private readonly Help _help;
      private static readonly LoggerAdapter _logger = LogManagerAdapter.GetLogger(typeof(OptionsForm));

      public OptionsForm( IFeaturesService featuresService, string applicationName, UserPreferences preferences, Help helpService )
      {
         InitializeComponent();

         _feature_service = featuresService;
         _user_preferences = preferences;
         _help = helpService ?? throw new ArgumentNullException( nameof( helpService ) );
         // Read runs before the controls are filled, so the controls show the stored values.
         _user_preferences.Read();

         _balloon_help_check_box.Checked = _user_preferences.BalloonHelp;
         _warning_message_check_box.Checked = _user_preferences.RevisionsModeWarning;
         _jump_error_check_box.Checked = _user_preferences.JumpError;
         _jump_location_check_box.Checked = _user_preferences.JumpLocation;

         // If RevMode is none of these three modes, all three buttons end unchecked, and saving
         // then leaves RevMode as it was.
         revisions_never_radio_button.Checked = _user_preferences.RevMode == RevisionsMode.Never;
         revisions_shorter_radio_button.Checked = _user_preferences.RevMode == RevisionsMode.AlwaysIfShorter;
         revisions_always_with_warning_radio_button.Checked = _user_preferences.RevMode == RevisionsMode.AlwaysWithOutput;

         if ( _user_preferences.FastMode )
         {
            _style_sheet_fast_mode_radio_button.Checked = true;
         }
         else
         {
            _style_sheet_find_all_mode_radio_button.Checked = true;
         }

         // Translate replaces {0} with the application name, so "{0} will warn you..." starts with
         // that name; texts without {0} come back unchanged.
         revisions_one_line_advice_label.Text = Translate( revisions_one_line_advice_label.Text, applicationName );
         advice_label.Text = Translate( advice_label.Text, applicationName );
         balloon_help_advice_label.Text = Translate( balloon_help_advice_label.Text, applicationName );
         gather_advice_label.Text = Translate( gather_advice_label.Text, applicationName );
         gather_detail_label.Text = Translate( gather_detail_label.Text, applicationName );
         gather_heading_label.Text = Translate( gather_heading_label.Text, applicationName );
         jump_advice_label.Text = Translate( jump_advice_label.Text, applicationName );

         // The tab is only hidden. Its radio buttons keep the state set from FastMode above, so
         // saving writes FastMode back unchanged.
         options_tab.TabPages.Remove( _deprecated_options_tab );

         _help_button.Visible = true;

      }

      private string Translate( string input, string feature )
      {
         return string.Format( input, feature );
      }



      /// <summary>
      /// Wired to the Cancel button; closes without touching the preferences.
      /// </summary>
      private void _ok_button_Click( object sender, EventArgs e )
      {
         Close();
      }

      /// <summary>
      /// Wired to the OK button. DialogResult becomes OK only here, so the caller can tell a save
      /// from a cancel.
      /// </summary>
      private void Button2_Click( object sender, EventArgs e )
      {
         if ( revisions_always_with_warning_radio_button.Checked )
         {
            _user_preferences.RevMode = RevisionsMode.AlwaysWithOutput;
         }
         else if ( revisions_never_radio_button.Checked )
         {
            _user_preferences.RevMode = RevisionsMode.Never;
         }
         else if ( revisions_shorter_radio_button.Checked )
         {
            _user_preferences.RevMode = RevisionsMode.AlwaysIfShorter;
         }

         _user_preferences.BalloonHelp = _balloon_help_check_box.Checked;
         _user_preferences.RevisionsModeWarning = _warning_message_check_box.Checked;
         _user_preferences.JumpError = _jump_error_check_box.Checked;
         _user_preferences.JumpLocation = _jump_location_check_box.Checked;
         _user_preferences.FastMode = _style_sheet_fast_mode_radio_button.Checked;
         _user_preferences.Write();
         DialogResult = DialogResult.OK;
         Close();

      }

      private void HelpButton_Click( object sender, EventArgs e )
      {
         // Any exception from the help service is caught and dropped, so the dialog stays open.
         try
         {
            _help.Options();
         }
         catch ( Exception )
         {
         }
      }

      protected override void WndProc( ref Message m )
      {
         base.WndProc( ref m );
         // The default handler runs first so m.Result holds its hit code. A code in range, such as
         // 17 for the bottom-right corner, becomes 18 (border), so dragging there does not resize.
         if ( m.Msg == WM_NCHITTEST )
         {
            int hit = m.Result.ToInt32();
            if ( hit >= HTLEFT && hit <= HTBOTTOMRIGHT )
            {
               m.Result = ( IntPtr ) HTBORDER;
            }
         }
      }
   }
}
