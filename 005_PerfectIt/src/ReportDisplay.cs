/*
 * Shows the given report text in a resizable window with a multiline Courier New text box and
 * three buttons that copy all the text to the clipboard, save it to a text file, or close the
 * window. The constructor fills the text box and the title only after InitializeComponent has
 * created the controls. The Show override opens the form modelessly with an owner window. When the
 * form loads, it moves itself to the centre of whichever window is active at that moment.
 */
using TorvoTor.Logging.NLog.Tracer.Annotations;
using TorvoTor.Logging.NLog.Tracer.Enums;

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using static PerfectIt.Configuration.SingletonServices;

using WinAPI = TorvoTor.Controls.Utilities.WinAPI;

using LogManager = TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter;
using LoggerAdapter = TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter;

namespace PerfectIt {
    public class ReportDisplay : Form
    {
        /// <summary>
        /// Per-class logger; the constructor and Show use it to open trace scopes that record an
        /// exception before rethrowing it.
        /// </summary>
        private static readonly LoggerAdapter Logger = LogManager.GetLogger(typeof(ReportDisplay));

        public ReportDisplay(string strTextForReport, string strTitleOfReport)
        {
            using ITraceScope trace = 
                Logger.TraceMethodParams(Category.UI, TraceEventTypes.Information);
            //
            // Required for Windows Form Designer support
            //
            this.components = null;

            try {
                InitializeComponent();

                // This must follow InitializeComponent, which creates txt_Report; a zero-length
                // selection at position 0 leaves nothing highlighted and puts the caret at the
                // start of the report.
                this.txt_Report.Text = strTextForReport;
                this.txt_Report.SelectionStart = 0;
                this.txt_Report.SelectionLength = 0;
                this.Text = strTitleOfReport;
            } catch (Exception ex) {
                // A bare throw rethrows the original exception with its stack trace intact, after
                // the trace scope has logged it.
                trace.Error(ex);
                throw;
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // InitializeComponent never assigns components, so here it stays null and only the
            // base disposal of the form and its controls runs.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportDisplay));
            this.txt_Report = new System.Windows.Forms.TextBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.button_Copy = new System.Windows.Forms.Button();
            this.button_Save = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txt_Report
            // 
            this.txt_Report.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_Report.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)) ;
            this.txt_Report.Location = new System.Drawing.Point(10, 10);
            this.txt_Report.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Report.Multiline = true;
            this.txt_Report.Name = "txt_Report";
            this.txt_Report.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_Report.Size = new System.Drawing.Size(674, 399);
            this.txt_Report.TabIndex = 0;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ;
            this.closeButton.Location = new System.Drawing.Point(584, 421);
            this.closeButton.Margin = new System.Windows.Forms.Padding(2);
            this.closeButton.Name = "button1";
            this.closeButton.Size = new System.Drawing.Size(102, 30);
            this.closeButton.TabIndex = 1;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.HandleButtonClose);
            // 
            // button_Copy
            // 
            this.button_Copy.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ;
            this.button_Copy.Location = new System.Drawing.Point(475, 421);
            this.button_Copy.Margin = new System.Windows.Forms.Padding(2);
            this.button_Copy.Name = "button_Copy";
            this.button_Copy.Size = new System.Drawing.Size(102, 30);
            this.button_Copy.TabIndex = 2;
            this.button_Copy.Text = "Save As...";
            this.button_Copy.UseVisualStyleBackColor = true;
            this.button_Copy.Click += new System.EventHandler(this.handleSaveToFile);
            // 
            // button_Save
            // 
            this.button_Save.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ;
            this.button_Save.Location = new System.Drawing.Point(366, 421);
            this.button_Save.Margin = new System.Windows.Forms.Padding(2);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(102, 30);
            this.button_Save.TabIndex = 3;
            this.button_Save.Text = "Copy All";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.CopyTextToClipboard);
            // 
            // ReportDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(692, 460);
            this.Controls.Add(this.button_Save);
            this.Controls.Add(this.button_Copy);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.txt_Report);
            this.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimizeBox = false;
            this.Name = "ReportDisplay";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ReportDisplay";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
		//===========================================
		private void CopyTextToClipboard(object sender, EventArgs e)
		{
            // Copies the whole text box content rather than the current selection, then confirms
            // with a message box owned by this form.
            Clipboard.SetText(txt_Report.Text);
            TorvoTor.Controls.Helpers.DialogHelper.ShowBox(this,
                "The report has been copied to the clipboard.", string.Empty,
                MessageBoxButtons.OK, MessageBoxIcon.None);
        }
		//===========================================
		private void HandleButtonClose(object sender, EventArgs e)
		{
            Close();
		}
        //===============================================================
        public new void Show()
        {
            using ITraceScope trace = Logger.TraceMethod();
            try {
                // Because this uses "new", it hides rather than overrides Form.Show, so it runs
                // only when the caller's variable is typed as ReportDisplay; it shows the form
                // modelessly, owned by the window WinAPI.GetOwnerWindow returns.
                base.Show(WinAPI.GetOwnerWindow());
            } catch (Exception ex) {
                trace.Error(ex);
                throw;
            }
        }
		//===========================================
		private void handleSaveToFile(object sender, EventArgs e)
		{
            // filename stays empty unless the dialog closes with Yes or OK, and the empty check
            // below then skips writing.
            SaveFileDialog dlgSaveAs = new SaveFileDialog();
			dlgSaveAs.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
			dlgSaveAs.Title = "Save error log as";
            string filename = string.Empty;
            if (TorvoTor.Controls.Helpers.DialogHelper.IsYesOrOK(dlgSaveAs.ShowDialog()))
            {
                filename = dlgSaveAs.FileName;
			}
            if (!string.IsNullOrEmpty(filename))
            {
                // The StreamWriter(string) overload creates or overwrites the chosen file;
                // WriteLine adds a line break after the report text.
                using (var streamWriter = new StreamWriter(filename)) {
				    streamWriter.WriteLine(this.txt_Report.Text);
				    streamWriter.Close();
                }
            }
		}
        //==========================================================================
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            WinAPI.RECT rect;
            // Centres the form on the active window. With Left 100, Right 900 and a form Width of
            // 692, X = 100 + (800 - 692) / 2 = 154, and Y is worked out the same way from Top and
            // Bottom. A window narrower than the form gives a negative offset.
            WinAPI.GetWindowRect(WinAPI.GetActiveWindow(), out rect);
            this.Location = new System.Drawing.Point(
                rect.Left + (rect.Right - rect.Left - Width) / 2,
                rect.Top + (rect.Bottom - rect.Top - Height) / 2);
        }

        private System.Windows.Forms.TextBox txt_Report;
        private System.Windows.Forms.Button closeButton;
        /// <summary>
        /// button_Copy has the "Save As..." caption and the save handler, while button_Save has
        /// "Copy All" and the clipboard handler.
        /// </summary>
        private System.Windows.Forms.Button button_Copy;
        private System.Windows.Forms.Button button_Save;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
