/*
 * Builds a task pane that stacks five owner-drawn list boxes in one fill-docked panel, above a
 * footer holding a cancel link, a progress bar and two select-all check boxes. The constructor
 * runs the designer layout, then InitializeExtraControls, then gives the link a DPI-scaled hand
 * cursor, and traces entry and exit around that work. IsItTopListbox reports which list box is
 * frontmost by its child index. A static extension adds click-wired items to tool strip
 * drop-downs.
 */
#pragma warning disable 1591

namespace PerfectIt.TaskPaneUI {
    using System;
    
    
    public partial class TaskListContainerPane : global::System.Windows.Forms.UserControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only the designer component container is released here, and only on an explicit
            // dispose; the base call that follows releases the child controls.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private static TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter Logger = TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter.GetLogger(typeof(TaskListContainerPane));
        /// <summary>
        /// All five list boxes dock Fill at (8, 8) with size 284 by 224, so they cover one another
        /// and only the one left Visible shows. Both check boxes likewise share (9, 9) in the
        /// footer. The list panel is added before the footer, and WinForms docks from the end of
        /// the collection first, so the footer takes its 58-pixel strip at the bottom and the list
        /// panel fills the remaining 240.
        /// </summary>
        private void InitializeComponent() {
            this.ListContainerPanel = new System.Windows.Forms.Panel();
            this.PrimaryListBox = new PerfectIt.TaskPaneUI.AdvancedListBox();
            this.SecondaryListBox = new PerfectIt.TaskPaneUI.AdvancedListBox();
            this.TertiaryListBox = new PerfectIt.TaskPaneUI.AdvancedListBox();
            this.QuaternaryListBox = new PerfectIt.TaskPaneUI.AdvancedListBox();
            this.VisibleListBox = new PerfectIt.TaskPaneUI.AdvancedListBox();
            this.FooterPanel = new System.Windows.Forms.Panel();
            this.ActionLink = new TorvoTor.Controls.LinkLabel();
            this.ProgressIndicator = new TorvoTor.Controls.ProgressBar();
            this.OptionCheckBox = new System.Windows.Forms.CheckBox();
            this.AlternateCheckBox = new System.Windows.Forms.CheckBox();
            this.ListContainerPanel.SuspendLayout();
            this.FooterPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelListContainer
            // 
            this.ListContainerPanel.Controls.Add(this.PrimaryListBox);
            this.ListContainerPanel.Controls.Add(this.SecondaryListBox);
            this.ListContainerPanel.Controls.Add(this.TertiaryListBox);
            this.ListContainerPanel.Controls.Add(this.QuaternaryListBox);
            this.ListContainerPanel.Controls.Add(this.VisibleListBox);
            this.ListContainerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListContainerPanel.Location = new System.Drawing.Point(0, 0);
            this.ListContainerPanel.Name = "panelListContainer";
            this.ListContainerPanel.Padding = new System.Windows.Forms.Padding(8);
            this.ListContainerPanel.Size = new System.Drawing.Size(300, 240);
            this.ListContainerPanel.TabIndex = 2;
            // 
            // lbPerformanceReportList
            // 
            this.PrimaryListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PrimaryListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PrimaryListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.PrimaryListBox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.PrimaryListBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.PrimaryListBox.FormattingEnabled = true;
            this.PrimaryListBox.IntegralHeight = false;
            this.PrimaryListBox.ItemHeight = 32;
            this.PrimaryListBox.Location = new System.Drawing.Point(8, 8);
            this.PrimaryListBox.Margin = new System.Windows.Forms.Padding(10, 0, 4, 0);
            this.PrimaryListBox.Name = "lbPerformanceReportList";
            this.PrimaryListBox.Size = new System.Drawing.Size(284, 224);
            this.PrimaryListBox.TabIndex = 30;
            this.PrimaryListBox.TabStop = false;
            this.PrimaryListBox.Visible = false;
            // 
            // lbApplyStyle
            // 
            this.SecondaryListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SecondaryListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SecondaryListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.SecondaryListBox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.SecondaryListBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.SecondaryListBox.FormattingEnabled = true;
            this.SecondaryListBox.IntegralHeight = false;
            this.SecondaryListBox.ItemHeight = 32;
            this.SecondaryListBox.Location = new System.Drawing.Point(8, 8);
            this.SecondaryListBox.Margin = new System.Windows.Forms.Padding(10, 0, 4, 0);
            this.SecondaryListBox.Name = "lbApplyStyle";
            this.SecondaryListBox.Size = new System.Drawing.Size(284, 224);
            this.SecondaryListBox.TabIndex = 29;
            this.SecondaryListBox.TabStop = false;
            this.SecondaryListBox.Visible = false;
            // 
            // lbApplySpellingList
            // 
            this.TertiaryListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TertiaryListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TertiaryListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.TertiaryListBox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TertiaryListBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.TertiaryListBox.FormattingEnabled = true;
            this.TertiaryListBox.IntegralHeight = false;
            this.TertiaryListBox.ItemHeight = 32;
            this.TertiaryListBox.Location = new System.Drawing.Point(8, 8);
            this.TertiaryListBox.Margin = new System.Windows.Forms.Padding(10, 0, 4, 0);
            this.TertiaryListBox.Name = "lbApplySpellingList";
            this.TertiaryListBox.Size = new System.Drawing.Size(284, 224);
            this.TertiaryListBox.TabIndex = 33;
            this.TertiaryListBox.TabStop = false;
            this.TertiaryListBox.Visible = false;
            // 
            // lbSpellingReplacementList
            // 
            this.QuaternaryListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.QuaternaryListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QuaternaryListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.QuaternaryListBox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.QuaternaryListBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.QuaternaryListBox.FormattingEnabled = true;
            this.QuaternaryListBox.IntegralHeight = false;
            this.QuaternaryListBox.ItemHeight = 32;
            this.QuaternaryListBox.Location = new System.Drawing.Point(8, 8);
            this.QuaternaryListBox.Margin = new System.Windows.Forms.Padding(10, 0, 4, 0);
            this.QuaternaryListBox.Name = "lbSpellingReplacementList";
            this.QuaternaryListBox.Size = new System.Drawing.Size(284, 224);
            this.QuaternaryListBox.TabIndex = 32;
            this.QuaternaryListBox.TabStop = false;
            this.QuaternaryListBox.Visible = false;
            // 
            // lbSpellingHyphenationList
            // 
            this.VisibleListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.VisibleListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VisibleListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.VisibleListBox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.VisibleListBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.VisibleListBox.FormattingEnabled = true;
            this.VisibleListBox.IntegralHeight = false;
            this.VisibleListBox.ItemHeight = 32;
            this.VisibleListBox.Location = new System.Drawing.Point(8, 8);
            this.VisibleListBox.Margin = new System.Windows.Forms.Padding(10, 0, 4, 0);
            this.VisibleListBox.Name = "lbSpellingHyphenationList";
            this.VisibleListBox.Size = new System.Drawing.Size(284, 224);
            this.VisibleListBox.TabIndex = 28;
            this.VisibleListBox.TabStop = false;
            this.VisibleListBox.Visible = true;
            // 
            // panelBottom
            // 
            this.FooterPanel.Controls.Add(this.ActionLink);
            this.FooterPanel.Controls.Add(this.ProgressIndicator);
            this.FooterPanel.Controls.Add(this.OptionCheckBox);
            this.FooterPanel.Controls.Add(this.AlternateCheckBox);
            this.FooterPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.FooterPanel.Location = new System.Drawing.Point(0, 240);
            this.FooterPanel.Name = "panelBottom";
            this.FooterPanel.Size = new System.Drawing.Size(300, 58);
            this.FooterPanel.TabIndex = 34;
            // 
            // lbCancel
            // 
            this.ActionLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(114)))), ((int)(((byte)(202)))));
            this.ActionLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ActionLink.AutoSize = true;
            this.ActionLink.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ActionLink.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.ActionLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(87)))), ((int)(((byte)(154)))));
            this.ActionLink.Location = new System.Drawing.Point(250, 5);
            this.ActionLink.Name = "lbCancel";
            this.ActionLink.Size = new System.Drawing.Size(44, 19);
            this.ActionLink.TabIndex = 57;
            this.ActionLink.TabStop = true;
            this.ActionLink.Text = "Cancel";
            // 
            // progressBar
            // 
            this.ProgressIndicator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProgressIndicator.Location = new System.Drawing.Point(10, 40);
            this.ProgressIndicator.Name = "progressBar";
            this.ProgressIndicator.Size = new System.Drawing.Size(282, 10);
            this.ProgressIndicator.TabIndex = 54;
            this.ProgressIndicator.Text = "progressBar1";
            // 
            // chkSelectAll
            // 
            this.OptionCheckBox.AutoSize = true;
            this.OptionCheckBox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.OptionCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.OptionCheckBox.Location = new System.Drawing.Point(9, 9);
            this.OptionCheckBox.Name = "chkSelectAll";
            this.OptionCheckBox.Size = new System.Drawing.Size(149, 20);
            this.OptionCheckBox.TabIndex = 56;
            this.OptionCheckBox.TabStop = false;
            this.OptionCheckBox.Text = "Select all (0 of 0)";
            this.OptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // chkSelectAllSpelling
            // 
            this.AlternateCheckBox.AutoSize = true;
            this.AlternateCheckBox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.AlternateCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.AlternateCheckBox.Location = new System.Drawing.Point(9, 9);
            this.AlternateCheckBox.Name = "chkSelectAllSpelling";
            this.AlternateCheckBox.Size = new System.Drawing.Size(149, 20);
            this.AlternateCheckBox.TabIndex = 55;
            this.AlternateCheckBox.TabStop = false;
            this.AlternateCheckBox.Text = "Select all (0 of 0)";
            this.AlternateCheckBox.UseVisualStyleBackColor = true;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ListContainerPanel);
            this.Controls.Add(this.FooterPanel);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Main";
            this.Size = new System.Drawing.Size(300, 298);
            this.ListContainerPanel.ResumeLayout(false);
            this.FooterPanel.ResumeLayout(false);
            this.FooterPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.Panel ListContainerPanel;
        internal PerfectIt.TaskPaneUI.AdvancedListBox PrimaryListBox;
        internal PerfectIt.TaskPaneUI.AdvancedListBox SecondaryListBox;
        internal PerfectIt.TaskPaneUI.AdvancedListBox TertiaryListBox;
        internal PerfectIt.TaskPaneUI.AdvancedListBox QuaternaryListBox;
        internal PerfectIt.TaskPaneUI.AdvancedListBox VisibleListBox;
        internal System.Windows.Forms.CheckBox OptionCheckBox;
        internal System.Windows.Forms.CheckBox AlternateCheckBox;
        internal TorvoTor.Controls.ProgressBar ProgressIndicator;
        internal TorvoTor.Controls.LinkLabel ActionLink;
        internal System.Windows.Forms.Panel FooterPanel;
        public TaskListContainerPane() {
            global::PerfectIt.TaskPaneUI.TaskListContainerPane.Logger.TraceEnter(global::StringResources.GetString(564400718), null, null, null);
            long startTimestamp = System.Diagnostics.Stopwatch.GetTimestamp();
            this.components = null;
            try {
                // Designer layout must run first, because InitializeExtraControls and the cursor
                // line below act on the controls it creates.
                this.InitializeComponent();
                this.InitializeExtraControls();
                this.ActionLink.Cursor = global::TorvoTor.Controls.DpiCursors.Hand.GetCursor(global::TorvoTor.Controls.Utilities.Utils.DPI);
            }
            catch (System.Exception exception) {
                // On failure the exit trace carries the exception and the elapsed span, and the
                // exception is rethrown unchanged, so no pane is returned.
                global::PerfectIt.TaskPaneUI.TaskListContainerPane.Logger.TraceLeave(global::StringResources.GetString(564400718), null, startTimestamp, System.Diagnostics.Stopwatch.GetTimestamp(), new string[] {global::StringResources.GetString(564396372)}, new object[] {exception});
                throw;
            }
            global::PerfectIt.TaskPaneUI.TaskListContainerPane.Logger.TraceLeave(global::StringResources.GetString(564400718), null, startTimestamp, System.Diagnostics.Stopwatch.GetTimestamp(), null, null);
        }
        /// <summary>
        /// Resets the link's style each time the pane gets a parent; a null parent, as on removal,
        /// skips the reset.
        /// </summary>
        protected override void OnParentChanged(System.EventArgs e) {
            base.OnParentChanged(e);
            if ((this.Parent != null)) {
                this.ActionLink.ResetStyle();
            }
        }
        internal int DefaultIndex() {
            return 0;
        }
        /// <summary>
        /// Child index 0 is the front of the panel's z-order, so among the overlapping list boxes
        /// only the one drawn on top returns true. Right after InitializeComponent, PrimaryListBox
        /// was added first and holds index 0, so it gives true and the other four give false. A
        /// control outside the panel makes GetChildIndex throw, and that exception is traced and
        /// rethrown.
        /// </summary>
        public bool IsItTopListbox(System.Windows.Forms.ListBox listToCheck) {
            bool returnObj;
            global::PerfectIt.TaskPaneUI.TaskListContainerPane.Logger.TraceEnter(global::StringResources.GetString(564469089), null, new string[] {global::StringResources.GetString(564469119)}, new object[] {(object)listToCheck});
            long startTimestamp = System.Diagnostics.Stopwatch.GetTimestamp();
            try {
                returnObj = (this.ListContainerPanel.Controls.GetChildIndex(((global::System.Windows.Forms.Control)(listToCheck))) == 0);
            }
            catch (System.Exception exception) {
                global::PerfectIt.TaskPaneUI.TaskListContainerPane.Logger.TraceLeave(global::StringResources.GetString(564469089), null, startTimestamp, System.Diagnostics.Stopwatch.GetTimestamp(), new string[] {global::StringResources.GetString(564396372)}, new object[] {exception});
                throw;
            }
            global::PerfectIt.TaskPaneUI.TaskListContainerPane.Logger.TraceLeave(global::StringResources.GetString(564469089), null, startTimestamp, System.Diagnostics.Stopwatch.GetTimestamp(), new string[] {null}, new object[] {returnObj});
            return returnObj;
        }
    }
    /// <summary>
    ///    A class representing extensions to the ToolStripDropDownItem class.
    /// </summary>
    public static class ToolStripExtensions {
        private static TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter Logger = TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter.GetLogger(typeof(ToolStripExtensions));
        /// <summary>
        /// Creates a menu item with the given text, subscribes the handler to Click and appends the
        /// item to the end of the drop-down list. The optional callback runs only after the item is
        /// in the list, so it sees an item that already has its owner; a null callback is skipped.
        /// If the callback throws, the item stays appended and the exception is traced and
        /// rethrown.
        /// </summary>
        public static void AddItem(this System.Windows.Forms.ToolStripDropDownItem item, string text, System.EventHandler handler, System.Action<System.Windows.Forms.ToolStripMenuItem> action) {
            global::PerfectIt.TaskPaneUI.ToolStripExtensions.Logger.TraceEnter(global::StringResources.GetString(564470424), null, new string[] {global::StringResources.GetString(564470449), global::StringResources.GetString(564429674), global::StringResources.GetString(564470442), global::StringResources.GetString(564402117)}, new object[] {item, text, handler, action});
            long startTimestamp = System.Diagnostics.Stopwatch.GetTimestamp();
            try {
                System.Windows.Forms.ToolStripMenuItem menuItem = new System.Windows.Forms.ToolStripMenuItem(text);
                menuItem.Click += handler;
                item.DropDownItems.Add(menuItem);
                if ((action == null)) {
                }
                else {
                    action(menuItem);
                }
            }
            catch (System.Exception exception) {
                global::PerfectIt.TaskPaneUI.ToolStripExtensions.Logger.TraceLeave(global::StringResources.GetString(564470424), null, startTimestamp, System.Diagnostics.Stopwatch.GetTimestamp(), new string[] {global::StringResources.GetString(564396372)}, new object[] {exception});
                throw;
            }
            global::PerfectIt.TaskPaneUI.ToolStripExtensions.Logger.TraceLeave(global::StringResources.GetString(564470424), null, startTimestamp, System.Diagnostics.Stopwatch.GetTimestamp(), null, null);
        }
    }
}

#pragma warning restore 1591
