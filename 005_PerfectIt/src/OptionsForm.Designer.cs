namespace PerfectIt
{
   public partial class OptionsForm
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose( bool disposing )
      {
         if ( disposing && ( this.components != null ) )
         {
            this.components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code


      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( OptionsForm ) );
         this.options_tab = new System.Windows.Forms.TabControl();
         this._shared_options_tab = new System.Windows.Forms.TabPage();
         this._warning_message_check_box = new System.Windows.Forms.CheckBox();
         this.advice_label = new System.Windows.Forms.Label();
         this.revisions_always_with_warning_radio_button = new System.Windows.Forms.RadioButton();
         this.revisions_shorter_radio_button = new System.Windows.Forms.RadioButton();
         this.revisions_never_radio_button = new System.Windows.Forms.RadioButton();
         this.revisions_one_line_advice_label = new System.Windows.Forms.Label();
         this.revisions_heading_label = new System.Windows.Forms.Label();
         this._ui_options_tab = new System.Windows.Forms.TabPage();
         this.jump_group_box = new System.Windows.Forms.GroupBox();
         this._jump_error_check_box = new System.Windows.Forms.CheckBox();
         this._jump_location_check_box = new System.Windows.Forms.CheckBox();
         this.jump_advice_label = new System.Windows.Forms.Label();
         this.balloon_group_box = new System.Windows.Forms.GroupBox();
         this._balloon_help_check_box = new System.Windows.Forms.CheckBox();
         this.balloon_help_advice_label = new System.Windows.Forms.Label();
         this._deprecated_options_tab = new System.Windows.Forms.TabPage();
         this.gather_advice_label = new System.Windows.Forms.Label();
         this._style_sheet_fast_mode_radio_button = new System.Windows.Forms.RadioButton();
         this._style_sheet_find_all_mode_radio_button = new System.Windows.Forms.RadioButton();
         this.gather_detail_label = new System.Windows.Forms.Label();
         this.gather_heading_label = new System.Windows.Forms.Label();
         this._ok_button = new System.Windows.Forms.Button();
         this._cancel_button = new System.Windows.Forms.Button();
         this._help_button = new System.Windows.Forms.Button();
         this.options_tab.SuspendLayout();
         this._shared_options_tab.SuspendLayout();
         this._ui_options_tab.SuspendLayout();
         this.jump_group_box.SuspendLayout();
         this.balloon_group_box.SuspendLayout();
         this._deprecated_options_tab.SuspendLayout();
         this.SuspendLayout();

         this.options_tab.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) ) );
         this.options_tab.Controls.Add( this._shared_options_tab );
         this.options_tab.Controls.Add( this._ui_options_tab );
         this.options_tab.Controls.Add( this._deprecated_options_tab );
         this.options_tab.Location = new System.Drawing.Point( 12, 12 );
         this.options_tab.Margin = new System.Windows.Forms.Padding( 2 );
         this.options_tab.Name = "options_tab";
         this.options_tab.SelectedIndex = 0;
         this.options_tab.Size = new System.Drawing.Size( 384, 408 );
         this.options_tab.TabIndex = 0;


         this._shared_options_tab.Controls.Add( this._warning_message_check_box );
         this._shared_options_tab.Controls.Add( this.advice_label );
         this._shared_options_tab.Controls.Add( this.revisions_always_with_warning_radio_button );
         this._shared_options_tab.Controls.Add( this.revisions_shorter_radio_button );
         this._shared_options_tab.Controls.Add( this.revisions_never_radio_button );
         this._shared_options_tab.Controls.Add( this.revisions_one_line_advice_label );
         this._shared_options_tab.Controls.Add( this.revisions_heading_label );
         this._shared_options_tab.Location = new System.Drawing.Point( 4, 24 );
         this._shared_options_tab.Margin = new System.Windows.Forms.Padding( 2 );
         this._shared_options_tab.Name = "_shared_options_tab";
         this._shared_options_tab.Padding = new System.Windows.Forms.Padding( 2 );
         this._shared_options_tab.Size = new System.Drawing.Size( 376, 380 );
         this._shared_options_tab.TabIndex = 1;
         this._shared_options_tab.Text = "Options";
         this._shared_options_tab.UseVisualStyleBackColor = true;


         this._warning_message_check_box.AutoSize = true;
         this._warning_message_check_box.Location = new System.Drawing.Point( 14, 306 );
         this._warning_message_check_box.Margin = new System.Windows.Forms.Padding( 2 );
         this._warning_message_check_box.Name = "_warning_message_check_box";
         this._warning_message_check_box.Size = new System.Drawing.Size( 106, 19 );
         this._warning_message_check_box.TabIndex = 6;
         this._warning_message_check_box.Text = "Warning message";
         this._warning_message_check_box.UseVisualStyleBackColor = true;


         this.advice_label.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
         this.advice_label.Location = new System.Drawing.Point( 10, 254 );
         this.advice_label.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
         this.advice_label.Name = "advice_label";
         this.advice_label.Size = new System.Drawing.Size( 359, 50 );
         this.advice_label.TabIndex = 5;
         this.advice_label.Text = "{0} will warn you before it adds or modifies revisions.  Uncheck this box if you " +
    "dislike acknowledging a dialog or two on each pass.";


         this.revisions_always_with_warning_radio_button.AutoSize = true;
         this.revisions_always_with_warning_radio_button.Location = new System.Drawing.Point( 14, 216 );
         this.revisions_always_with_warning_radio_button.Margin = new System.Windows.Forms.Padding( 2 );
         this.revisions_always_with_warning_radio_button.Name = "revisions_always_with_warning_radio_button";
         this.revisions_always_with_warning_radio_button.Size = new System.Drawing.Size( 166, 19 );
         this.revisions_always_with_warning_radio_button.TabIndex = 4;
         this.revisions_always_with_warning_radio_button.Text = "&Always with warning";
         this.revisions_always_with_warning_radio_button.UseVisualStyleBackColor = true;


         this.revisions_shorter_radio_button.AutoSize = true;
         this.revisions_shorter_radio_button.Location = new System.Drawing.Point( 14, 189 );
         this.revisions_shorter_radio_button.Margin = new System.Windows.Forms.Padding( 2 );
         this.revisions_shorter_radio_button.Name = "revisions_shorter_radio_button";
         this.revisions_shorter_radio_button.Size = new System.Drawing.Size( 242, 19 );
         this.revisions_shorter_radio_button.TabIndex = 3;
         this.revisions_shorter_radio_button.Text = "Always (overriding the above if &revisions are shorter)";
         this.revisions_shorter_radio_button.UseVisualStyleBackColor = true;


         this.revisions_never_radio_button.AutoSize = true;
         this.revisions_never_radio_button.Checked = true;
         this.revisions_never_radio_button.Location = new System.Drawing.Point( 14, 161 );
         this.revisions_never_radio_button.Margin = new System.Windows.Forms.Padding( 2 );
         this.revisions_never_radio_button.Name = "revisions_never_radio_button";
         this.revisions_never_radio_button.Size = new System.Drawing.Size( 160, 19 );
         this.revisions_never_radio_button.TabIndex = 2;
         this.revisions_never_radio_button.TabStop = true;
         this.revisions_never_radio_button.Text = "&Never if not in Track Changes";
         this.revisions_never_radio_button.UseVisualStyleBackColor = true;


         this.revisions_one_line_advice_label.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
         this.revisions_one_line_advice_label.Location = new System.Drawing.Point( 10, 75 );
         this.revisions_one_line_advice_label.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
         this.revisions_one_line_advice_label.Name = "revisions_one_line_advice_label";
         this.revisions_one_line_advice_label.Size = new System.Drawing.Size( 359, 84 );
         this.revisions_one_line_advice_label.TabIndex = 1;
         this.revisions_one_line_advice_label.Text = "This setting applies to the &Compare, &Style Checking and &Generate Report passes." +
    "";


         this.revisions_heading_label.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
         this.revisions_heading_label.Location = new System.Drawing.Point( 10, 12 );
         this.revisions_heading_label.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
         this.revisions_heading_label.Name = "revisions_heading_label";
         this.revisions_heading_label.Size = new System.Drawing.Size( 359, 60 );
         this.revisions_heading_label.TabIndex = 0;
         this.revisions_heading_label.Text = "When should {0} display its report in Track Changes? ";


         this._ui_options_tab.Controls.Add( this.jump_group_box );
         this._ui_options_tab.Controls.Add( this.balloon_group_box );
         this._ui_options_tab.Location = new System.Drawing.Point( 4, 24 );
         this._ui_options_tab.Margin = new System.Windows.Forms.Padding( 2 );
         this._ui_options_tab.Name = "_ui_options_tab";
         this._ui_options_tab.Padding = new System.Windows.Forms.Padding( 2 );
         this._ui_options_tab.Size = new System.Drawing.Size( 376, 380 );
         this._ui_options_tab.TabIndex = 0;
         this._ui_options_tab.Text = "User Interface";
         this._ui_options_tab.UseVisualStyleBackColor = true;


         this.jump_group_box.Controls.Add( this._jump_error_check_box );
         this.jump_group_box.Controls.Add( this._jump_location_check_box );
         this.jump_group_box.Controls.Add( this.jump_advice_label );
         this.jump_group_box.Location = new System.Drawing.Point( 6, 111 );
         this.jump_group_box.Margin = new System.Windows.Forms.Padding( 2 );
         this.jump_group_box.Name = "jump_group_box";
         this.jump_group_box.Padding = new System.Windows.Forms.Padding( 2 );
         this.jump_group_box.Size = new System.Drawing.Size( 361, 168 );
         this.jump_group_box.TabIndex = 4;
         this.jump_group_box.TabStop = false;
         this.jump_group_box.Text = "Automatically show the location";


         this._jump_error_check_box.AutoSize = true;
         this._jump_error_check_box.Location = new System.Drawing.Point( 9, 136 );
         this._jump_error_check_box.Margin = new System.Windows.Forms.Padding( 2 );
         this._jump_error_check_box.Name = "_jump_error_check_box";
         this._jump_error_check_box.Size = new System.Drawing.Size( 269, 19 );
         this._jump_error_check_box.TabIndex = 3;
         this._jump_error_check_box.Text = "When the results take me to a location with an error";
         this._jump_error_check_box.UseVisualStyleBackColor = true;


         this._jump_location_check_box.AutoSize = true;
         this._jump_location_check_box.Location = new System.Drawing.Point( 9, 109 );
         this._jump_location_check_box.Margin = new System.Windows.Forms.Padding( 2 );
         this._jump_location_check_box.Name = "_jump_location_check_box";
         this._jump_location_check_box.Size = new System.Drawing.Size( 236, 19 );
         this._jump_location_check_box.TabIndex = 2;
         this._jump_location_check_box.Text = "When I jump to a location as the report runs";
         this._jump_location_check_box.UseVisualStyleBackColor = true;


         this.jump_advice_label.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
         this.jump_advice_label.Location = new System.Drawing.Point( 8, 31 );
         this.jump_advice_label.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
         this.jump_advice_label.Name = "jump_advice_label";
         this.jump_advice_label.Size = new System.Drawing.Size( 349, 66 );
         this.jump_advice_label.TabIndex = 1;
         this.jump_advice_label.Text = "{0} can jump to locations in the report as the report runs. It can also show the" +
    " location of a result or error during any Go To actions.";


         this.balloon_group_box.Controls.Add( this._balloon_help_check_box );
         this.balloon_group_box.Controls.Add( this.balloon_help_advice_label );
         this.balloon_group_box.Location = new System.Drawing.Point( 6, 6 );
         this.balloon_group_box.Margin = new System.Windows.Forms.Padding( 2 );
         this.balloon_group_box.Name = "balloon_group_box";
         this.balloon_group_box.Padding = new System.Windows.Forms.Padding( 2 );
         this.balloon_group_box.Size = new System.Drawing.Size( 361, 92 );
         this.balloon_group_box.TabIndex = 3;
         this.balloon_group_box.TabStop = false;
         this.balloon_group_box.Text = "Miscellaneous";


         this._balloon_help_check_box.AutoSize = true;
         this._balloon_help_check_box.Location = new System.Drawing.Point( 9, 52 );
         this._balloon_help_check_box.Margin = new System.Windows.Forms.Padding( 2 );
         this._balloon_help_check_box.Name = "_balloon_help_check_box";
         this._balloon_help_check_box.Size = new System.Drawing.Size( 124, 19 );
         this._balloon_help_check_box.TabIndex = 2;
         this._balloon_help_check_box.Text = "Show Balloon Help";
         this._balloon_help_check_box.UseVisualStyleBackColor = true;


         this.balloon_help_advice_label.AutoSize = true;
         this.balloon_help_advice_label.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
         this.balloon_help_advice_label.Location = new System.Drawing.Point( 6, 25 );
         this.balloon_help_advice_label.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
         this.balloon_help_advice_label.Name = "balloon_help_advice_label";
         this.balloon_help_advice_label.Size = new System.Drawing.Size( 211, 15 );
         this.balloon_help_advice_label.TabIndex = 1;
         this.balloon_help_advice_label.Text = "Turn off balloon help if it annoys you.";



         this._deprecated_options_tab.Controls.Add( this.gather_advice_label );
         this._deprecated_options_tab.Controls.Add( this._style_sheet_fast_mode_radio_button );
         this._deprecated_options_tab.Controls.Add( this._style_sheet_find_all_mode_radio_button );
         this._deprecated_options_tab.Controls.Add( this.gather_detail_label );
         this._deprecated_options_tab.Controls.Add( this.gather_heading_label );
         this._deprecated_options_tab.Location = new System.Drawing.Point( 4, 24 );
         this._deprecated_options_tab.Margin = new System.Windows.Forms.Padding( 2 );
         this._deprecated_options_tab.Name = "_deprecated_options_tab";
         this._deprecated_options_tab.Padding = new System.Windows.Forms.Padding( 2 );
         this._deprecated_options_tab.Size = new System.Drawing.Size( 376, 380 );
         this._deprecated_options_tab.TabIndex = 2;
         this._deprecated_options_tab.Text = "Deprecated options";
         this._deprecated_options_tab.UseVisualStyleBackColor = true;


         this.gather_advice_label.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
         this.gather_advice_label.Location = new System.Drawing.Point( 10, 272 );
         this.gather_advice_label.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
         this.gather_advice_label.Name = "gather_advice_label";
         this.gather_advice_label.Size = new System.Drawing.Size( 355, 75 );
         this.gather_advice_label.TabIndex = 10;
         this.gather_advice_label.Text = "The demonstration model for a future version of {0} will not have them.";


         this._style_sheet_fast_mode_radio_button.AutoSize = true;
         this._style_sheet_fast_mode_radio_button.Location = new System.Drawing.Point( 14, 236 );
         this._style_sheet_fast_mode_radio_button.Margin = new System.Windows.Forms.Padding( 2 );
         this._style_sheet_fast_mode_radio_button.Name = "_style_sheet_fast_mode_radio_button";
         this._style_sheet_fast_mode_radio_button.Size = new System.Drawing.Size( 271, 19 );
         this._style_sheet_fast_mode_radio_button.TabIndex = 9;
         this._style_sheet_fast_mode_radio_button.Text = "&Stop after doing enough for a Generate Results run";
         this._style_sheet_fast_mode_radio_button.UseVisualStyleBackColor = true;


         this._style_sheet_find_all_mode_radio_button.AutoSize = true;
         this._style_sheet_find_all_mode_radio_button.Checked = true;
         this._style_sheet_find_all_mode_radio_button.Location = new System.Drawing.Point( 14, 211 );
         this._style_sheet_find_all_mode_radio_button.Margin = new System.Windows.Forms.Padding( 2 );
         this._style_sheet_find_all_mode_radio_button.Name = "_style_sheet_find_all_mode_radio_button";
         this._style_sheet_find_all_mode_radio_button.Size = new System.Drawing.Size( 156, 19 );
         this._style_sheet_find_all_mode_radio_button.TabIndex = 8;
         this._style_sheet_find_all_mode_radio_button.TabStop = true;
         this._style_sheet_find_all_mode_radio_button.Text = "Find every single &option";
         this._style_sheet_find_all_mode_radio_button.UseVisualStyleBackColor = true;


         this.gather_detail_label.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
         this.gather_detail_label.Location = new System.Drawing.Point( 10, 84 );
         this.gather_detail_label.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
         this.gather_detail_label.Name = "gather_heading_label";
         this.gather_detail_label.Size = new System.Drawing.Size( 355, 125 );
         this.gather_detail_label.TabIndex = 7;
         this.gather_detail_label.Text = resources.GetString("gather_heading_label.Text");


         this.gather_heading_label.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
         this.gather_heading_label.Location = new System.Drawing.Point( 10, 14 );
         this.gather_heading_label.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
         this.gather_heading_label.Name = "gather_heading_label";
         this.gather_heading_label.Size = new System.Drawing.Size( 355, 70 );
         this.gather_heading_label.TabIndex = 6;
         this.gather_heading_label.Text = "During a Generate Style List pass, after collecting data, {0} can find every sing" +
    "le option being used, not just the most common. ";


         this._ok_button.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
         this._ok_button.Location = new System.Drawing.Point( 142, 431 );
         this._ok_button.Margin = new System.Windows.Forms.Padding( 2 );
         this._ok_button.Name = "_ok_button";
         this._ok_button.Size = new System.Drawing.Size( 122, 30 );
         this._ok_button.TabIndex = 4;
         this._ok_button.Text = "OK";
         this._ok_button.UseVisualStyleBackColor = true;
         this._ok_button.Click += new System.EventHandler( this.Button2_Click );


         this._cancel_button.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
         this._cancel_button.Location = new System.Drawing.Point( 16, 431 );
         this._cancel_button.Margin = new System.Windows.Forms.Padding( 2 );
         this._cancel_button.Name = "_cancel_button";
         this._cancel_button.Size = new System.Drawing.Size( 122, 30 );
         this._cancel_button.TabIndex = 3;
         this._cancel_button.Text = "Cancel";
         this._cancel_button.UseVisualStyleBackColor = true;
         this._cancel_button.Click += new System.EventHandler( this._ok_button_Click );


         this._help_button.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
         this._help_button.Location = new System.Drawing.Point( 268, 431 );
         this._help_button.Margin = new System.Windows.Forms.Padding( 2 );
         this._help_button.Name = "_help_button";
         this._help_button.Size = new System.Drawing.Size( 124, 30 );
         this._help_button.TabIndex = 5;
         this._help_button.Text = "Help";
         this._help_button.UseVisualStyleBackColor = true;
         this._help_button.Click += new System.EventHandler( this.HelpButton_Click );


         this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.ClientSize = new System.Drawing.Size( 408, 474 );

         this.Controls.Add( this._help_button );
         this.Controls.Add( this._ok_button );
         this.Controls.Add( this._cancel_button );
         this.Controls.Add( this.options_tab );
         this.Font = new System.Drawing.Font( "Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
         this.Icon = ( ( System.Drawing.Icon ) ( resources.GetObject( "$this.Icon" ) ) );
         this.Margin = new System.Windows.Forms.Padding( 2 );
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "PerfectItOptionsForm";
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Options";
         this.options_tab.ResumeLayout( false );
         this._shared_options_tab.ResumeLayout( false );
         this._shared_options_tab.PerformLayout();
         this._ui_options_tab.ResumeLayout( false );
         this.jump_group_box.ResumeLayout( false );
         this.jump_group_box.PerformLayout();
         this.balloon_group_box.ResumeLayout( false );
         this.balloon_group_box.PerformLayout();
         this._deprecated_options_tab.ResumeLayout( false );
         this._deprecated_options_tab.PerformLayout();
         this.ResumeLayout( false );
      }

      #endregion

      private System.Windows.Forms.TabControl options_tab;
      private System.Windows.Forms.TabPage _shared_options_tab;
      private System.Windows.Forms.Label advice_label;
      private System.Windows.Forms.RadioButton revisions_always_with_warning_radio_button;
      private System.Windows.Forms.RadioButton revisions_shorter_radio_button;
      private System.Windows.Forms.RadioButton revisions_never_radio_button;
      private System.Windows.Forms.Label revisions_one_line_advice_label;
      private System.Windows.Forms.Label revisions_heading_label;
      private System.Windows.Forms.CheckBox _warning_message_check_box;
      private System.Windows.Forms.TabPage _ui_options_tab;
      private System.Windows.Forms.Button _ok_button;
      private System.Windows.Forms.Button _cancel_button;
      private System.Windows.Forms.Label balloon_help_advice_label;
      private System.Windows.Forms.GroupBox balloon_group_box;
      private System.Windows.Forms.CheckBox _balloon_help_check_box;
      private System.Windows.Forms.TabPage _deprecated_options_tab;
      private System.Windows.Forms.Label gather_advice_label;
      private System.Windows.Forms.RadioButton _style_sheet_fast_mode_radio_button;
      private System.Windows.Forms.RadioButton _style_sheet_find_all_mode_radio_button;
      private System.Windows.Forms.Label gather_detail_label;
      private System.Windows.Forms.Label gather_heading_label;
      private System.Windows.Forms.Button _help_button;
      private System.Windows.Forms.GroupBox jump_group_box;
      private System.Windows.Forms.CheckBox _jump_error_check_box;
      private System.Windows.Forms.CheckBox _jump_location_check_box;
      private System.Windows.Forms.Label jump_advice_label;
   }
}
