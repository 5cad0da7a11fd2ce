/*
 * Shows a modal question with Yes, No and Cancel buttons and an optional "Don't show this again"
 * checkbox. It reports the closing button through DialogResult and the checkbox state through
 * StopShowingCheckbox. The constructor fills in the designer-built controls, hides Cancel and No
 * on request, and slides the remaining buttons right so the row stays flush. Both ShowDialog
 * overloads clear the add-in's keyboard-navigation flag while the modal loop runs and restore it
 * afterwards. The constructor and both overloads log enter and leave timings through the static
 * tracer, including any exception, before rethrowing. WndProc stops the window from being resized
 * by dragging its edges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt
{
    public class ConfirmBox : Form
    {
        /// <summary>
        /// Captured once at construction; both ShowDialog overloads read its IsKeyboardNavigating
        /// flag and restore it around the modal loop.
        /// </summary>
        private readonly AddinModule currentInstance;
        /// <summary>
        /// Copied from the checkbox only when Yes is clicked; closing with No or Cancel leaves it
        /// at its default of false.
        /// </summary>
        public bool StopShowingCheckbox;


        /// <summary>
        /// An empty yesButtonText or noButtonText keeps the designer captions Yes and No. strTitle
        /// is assigned as given, so the default empty string leaves the title bar blank.
        /// </summary>
        public ConfirmBox(string strQuestionToUser, bool ShowCancel = true, string strTitle = "", bool ShowNo = false, string yesButtonText = "", 
            string noButtonText = "")
        {
            log.TraceEnter(nameof(ConfirmBox), null,
                new[] { nameof(strQuestionToUser), nameof(ShowCancel), nameof(strTitle), nameof(ShowNo), nameof(yesButtonText), nameof(noButtonText) },
                new object[] { strQuestionToUser, ShowCancel, strTitle, ShowNo, yesButtonText, noButtonText });
            var start = System.Diagnostics.Stopwatch.GetTimestamp();
            currentInstance = AddinModule.CurrentInstance;

            components = null;
            try
            {
                InitializeComponent();
                //Set the text of the label to the question the person is prompted with
                questionLabel.Text = strQuestionToUser;
                //Set the show and position of the Ok and Cancel Buttons if needed. 
                buttonCancel.Visible = ShowCancel;
                // When the Cancel button is hidden, No and Yes move right by its width plus a
                // 4 px gap so the row stays flush right.
                if (!ShowCancel)
                {
                    buttonNo.Left += buttonCancel.Width + 4;
                    buttonYes.Left += buttonCancel.Width + 4;
                }
                buttonNo.Visible = ShowNo;
                if (!ShowNo)
                {
                    // Worked example with the designer positions: Yes starts at 80 and No at 179,
                    // each 95 wide. With Cancel and No both hidden, Yes moves 99 twice and lands
                    // at 278, where Cancel sat. With only Cancel hidden, No lands at 278 and Yes
                    // at 179.
                    buttonYes.Left += buttonNo.Width + 4;
                }
                //also set the title of the form
                Text = strTitle;
                if (!string.IsNullOrEmpty(yesButtonText)) buttonYes.Text = yesButtonText;
                if (!string.IsNullOrEmpty(noButtonText)) buttonNo.Text = noButtonText;
            } catch (Exception e) {
                // Records the exception as the leave entry, then rethrows it unchanged so the
                // caller still sees the failure.
                log.TraceLeave(nameof(ConfirmBox), null, start, System.Diagnostics.Stopwatch.GetTimestamp(),
                    new[] { nameof(Exception) }, new object[] { e });
                throw;
            }
            log.TraceLeave(nameof(ConfirmBox), null, start, System.Diagnostics.Stopwatch.GetTimestamp(), null, null);
        }

        private static readonly LoggerAdapter log = LogManagerAdapter.GetLogger(typeof(ConfirmBox));

        /// <summary>
        /// Hides Form.ShowDialog with new, so the flag handling applies only when the call is made
        /// through a ConfirmBox reference, not through a Form variable.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            log.TraceEnter(nameof(ShowDialog), null, null, null);
            var start = System.Diagnostics.Stopwatch.GetTimestamp();
            DialogResult r;
            try {
                var isKeyboardNavigating = currentInstance.IsKeyboardNavigating;
                // The previous value is saved first and restored in the finally block, so it comes
                // back even when the modal loop throws.
                currentInstance.IsKeyboardNavigating = false;
                try {
                    r = base.ShowDialog();
                }
                finally {
                    currentInstance.IsKeyboardNavigating = isKeyboardNavigating;
                }
            } catch (Exception e) {
                log.TraceLeave(nameof(ShowDialog), null, start, System.Diagnostics.Stopwatch.GetTimestamp(),
                    new[] { nameof(Exception) }, new object[] { e });
                throw;
            }
            log.TraceLeave(nameof(ShowDialog), null, start, System.Diagnostics.Stopwatch.GetTimestamp(),
                new string[] { null }, new object[] { r });
            return r;
        }
        /// <summary>
        /// Does the same flag save, clear and restore as the parameterless overload, passing owner
        /// to the base dialog. Because StartPosition is CenterParent, the dialog centres on that
        /// owner.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            log.TraceEnter(nameof(ShowDialog), null, new[] { nameof(owner) }, new object[] { owner });
            var start = System.Diagnostics.Stopwatch.GetTimestamp();
            DialogResult r;
            try {
                var isKeyboardNavigating = currentInstance.IsKeyboardNavigating;
                currentInstance.IsKeyboardNavigating = false;
                try {
                    r = base.ShowDialog(owner);
                }
                finally {
                    currentInstance.IsKeyboardNavigating = isKeyboardNavigating;
                }
            } catch (Exception e) {
                log.TraceLeave(nameof(ShowDialog), null, start, System.Diagnostics.Stopwatch.GetTimestamp(),
                    new[] { nameof(Exception) }, new object[] { e });
                throw;
            }
            log.TraceLeave(nameof(ShowDialog), null, start, System.Diagnostics.Stopwatch.GetTimestamp(),
                new string[] { null }, new object[] { r });
            return r;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // 0x0084 is WM_NCHITTEST. Base processing has already chosen a hit-test code, and
            // codes 10 to 17 are the resizing edges and corners.
            if (m.Msg == 0x0084)
            {
                var result = m.Result.ToInt32();
                if (result >= 10 && result <= 17)
                    m.Result = (IntPtr)18; // plain border, no resizing
            }
        }

        private void buttonYes_Click(object sender, EventArgs e)
        {
            // Read before Close, so the value is still available to the caller after ShowDialog
            // returns.
            StopShowingCheckbox = checkStopShowing.Checked;
            DialogResult = DialogResult.OK;
            Close();

        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonNo_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The constructor sets components to null and InitializeComponent never assigns it, so the
        /// guarded branch is skipped and only the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        #endregion
        private Label questionLabel;
        private Button buttonCancel;
        private Button buttonYes;
        private CheckBox checkStopShowing;
        private Button buttonNo;

        /// <summary>
        /// Lays out Yes, No and Cancel in one row at x 80, 179 and 278, anchored bottom-right.
        /// Enter maps to Yes through AcceptButton and Escape to No through CancelButton. The
        /// control box and the minimize and maximize buttons are removed.
        /// </summary>
        private void InitializeComponent()
        {
            this.questionLabel = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonYes = new System.Windows.Forms.Button();
            this.checkStopShowing = new System.Windows.Forms.CheckBox();
            this.buttonNo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // questionLabel
            // 
            this.questionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.questionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.questionLabel.Location = new System.Drawing.Point(12, 9);
            this.questionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.questionLabel.Name = "label1";
            this.questionLabel.Size = new System.Drawing.Size(356, 93);
            this.questionLabel.TabIndex = 0;
            this.questionLabel.Text = "label1";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(278, 130);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(2);
            this.buttonCancel.Name = "buttonOk";
            this.buttonCancel.Size = new System.Drawing.Size(95, 30);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonYes
            // 
            this.buttonYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonYes.Location = new System.Drawing.Point(80, 130);
            this.buttonYes.Margin = new System.Windows.Forms.Padding(2);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(95, 30);
            this.buttonYes.TabIndex = 3;
            this.buttonYes.Text = "Yes";
            this.buttonYes.UseVisualStyleBackColor = true;
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // checkStopShowing
            // 
            this.checkStopShowing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkStopShowing.AutoSize = true;
            this.checkStopShowing.Location = new System.Drawing.Point(12, 104);
            this.checkStopShowing.Margin = new System.Windows.Forms.Padding(2);
            this.checkStopShowing.Name = "buttonStopShowing";
            this.checkStopShowing.Size = new System.Drawing.Size(125, 19);
            this.checkStopShowing.TabIndex = 1;
            this.checkStopShowing.Text = "Don\'t show this again";
            this.checkStopShowing.UseVisualStyleBackColor = true;
            // 
            // buttonNo
            // 
            this.buttonNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonNo.Location = new System.Drawing.Point(179, 130);
            this.buttonNo.Margin = new System.Windows.Forms.Padding(2);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(95, 30);
            this.buttonNo.TabIndex = 2;
            this.buttonNo.Text = "No";
            this.buttonNo.UseVisualStyleBackColor = true;
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // ConfirmBox
            // 
            this.AcceptButton = this.buttonYes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.CancelButton = this.buttonNo;
            this.ClientSize = new System.Drawing.Size(384, 171);
            this.ControlBox = false;
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.checkStopShowing);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.questionLabel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmBox";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "label1";
            this.Shown += (object sender, EventArgs e) =>
            {
            };
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
