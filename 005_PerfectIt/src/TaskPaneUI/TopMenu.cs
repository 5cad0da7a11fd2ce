#pragma warning disable 1591

namespace PerfectIt.TaskPaneUI {
    using System;
    
    
    /// <summary>
    /// Hidden from COM so that the add-in host does not expose this control to COM clients.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public partial class TopMenu : global::System.Windows.Forms.UserControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the strip of four drop-down buttons. The strip has overflow turned off, so
        /// buttons that do not fit in the 374-pixel width are clipped rather than moved into an
        /// overflow menu.
        /// </summary>
        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(TopMenu));
            this.MainStrip = new PerfectIt.TaskPaneUI.MainStripEx();
            this.FirstDropDownButton = new PerfectIt.TaskPaneUI.MainStripDropDownButtonEx();
            this.FirstMenuFirstItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.FirstMenuSecondItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.SecondDropDownButton = new PerfectIt.TaskPaneUI.MainStripDropDownButtonEx();
            this.SecondMenuFirstItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.SecondMenuSecondItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.SecondMenuThirdItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.SecondMenuFourthItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ThirdDropDownButton = new PerfectIt.TaskPaneUI.MainStripDropDownButtonEx();
            this.ThirdMenuFirstItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ThirdMenuSecondItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ThirdMenuThirdItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ThirdMenuFourthItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.FourthDropDownButton = new PerfectIt.TaskPaneUI.MainStripDropDownButtonEx();
            this.FourthMenuFirstItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.FourthMenuSecondItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.FourthMenuFourthItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.FourthMenuThirdItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.MainStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainStrip
            // 
            this.MainStrip.AutoSize = false;
            this.MainStrip.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(206)))), ((int)(((byte)(206)))));
            this.MainStrip.CanOverflow = false;
            this.MainStrip.Font = new System.Drawing.Font("Segoe UI", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MainStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.MainStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.MainStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FirstDropDownButton,
            this.SecondDropDownButton,
            this.ThirdDropDownButton,
            this.FourthDropDownButton})
            ;
            this.MainStrip.ItemSelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(120)))), ((int)(((byte)(176)))));
            this.MainStrip.Location = new System.Drawing.Point(0, 0);
            this.MainStrip.Name = "mainStrip";
            this.MainStrip.Padding = new System.Windows.Forms.Padding(0);
            this.MainStrip.ShowItemToolTips = false;
            this.MainStrip.Size = new System.Drawing.Size(374, 32);
            this.MainStrip.TabIndex = 13;
            this.MainStrip.TabStop = true;
            this.MainStrip.Text = "strip";
            // 
            // menuFile
            // 
            this.FirstDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FirstDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FirstMenuFirstItem,
            this.FirstMenuSecondItem});
            this.FirstDropDownButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.FirstDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("File_dropdown.Image")));
            this.FirstDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FirstDropDownButton.Name = "File_dropdown";
            this.FirstDropDownButton.Padding = new System.Windows.Forms.Padding(2, 0, 6, 0);
            this.FirstDropDownButton.ShowDropDownArrow = false;
            this.FirstDropDownButton.Size = new System.Drawing.Size(41, 29);
            this.FirstDropDownButton.Text = "File";
            // 
            // File_export
            // 
            this.FirstMenuFirstItem.Name = "File_export";
            this.FirstMenuFirstItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.FirstMenuFirstItem.Size = new System.Drawing.Size(127, 26);
            this.FirstMenuFirstItem.Text = "Export...";
            // 
            // File_settings
            // 
            this.FirstMenuSecondItem.Name = "File_settings";
            this.FirstMenuSecondItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.FirstMenuSecondItem.Size = new System.Drawing.Size(127, 26);
            this.FirstMenuSecondItem.Text = "Settings...";
            // 
            // menuTools
            // 
            this.SecondDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.SecondDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SecondMenuFirstItem,
            this.SecondMenuSecondItem,
            this.SecondMenuThirdItem,
            this.SecondMenuFourthItem});
            this.SecondDropDownButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.SecondDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("Tools_dropdown.Image")));
            this.SecondDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SecondDropDownButton.Name = "Tools_dropdown";
            this.SecondDropDownButton.Padding = new System.Windows.Forms.Padding(2, 0, 6, 0);
            this.SecondDropDownButton.ShowDropDownArrow = false;
            this.SecondDropDownButton.Size = new System.Drawing.Size(64, 29);
            this.SecondDropDownButton.Text = "Tools";
            // 
            // Tools_compareStyleSheets
            // 
            this.SecondMenuFirstItem.Name = "Tools_compareStyleSheets";
            this.SecondMenuFirstItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.SecondMenuFirstItem.Size = new System.Drawing.Size(201, 26);
            this.SecondMenuFirstItem.Text = "Compare style sheets...";
            // 
            // Tools_editStyleSheet
            // 
            this.SecondMenuSecondItem.Name = "Tools_editStyleSheet";
            this.SecondMenuSecondItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.SecondMenuSecondItem.Size = new System.Drawing.Size(201, 26);
            this.SecondMenuSecondItem.Text = "Edit style sheets...";
            // 
            // Tools_calculateInterference
            // 
            this.SecondMenuThirdItem.Name = "Tools_calculateInterference";
            this.SecondMenuThirdItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.SecondMenuThirdItem.Size = new System.Drawing.Size(201, 26);
            this.SecondMenuThirdItem.Text = "Calculate inter-rule overlaps...";
            // 
            // Tools_exploreRuleTypes
            // 
            this.SecondMenuFourthItem.Name = "Tools_exploreRuleTypes";
            this.SecondMenuFourthItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.SecondMenuFourthItem.Size = new System.Drawing.Size(201, 26);
            this.SecondMenuFourthItem.Text = "Explore rule document types...";
            // 
            // menuHelp
            // 
            this.ThirdDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ThirdDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ThirdMenuFirstItem,
            this.ThirdMenuSecondItem,
            this.ThirdMenuThirdItem,
            this.ThirdMenuFourthItem});
            this.ThirdDropDownButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.ThirdDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("Help_dropdown.Image")));
            this.ThirdDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ThirdDropDownButton.Name = "Help_dropdown";
            this.ThirdDropDownButton.Padding = new System.Windows.Forms.Padding(2, 0, 6, 0);
            this.ThirdDropDownButton.ShowDropDownArrow = false;
            this.ThirdDropDownButton.Size = new System.Drawing.Size(85, 29);
            this.ThirdDropDownButton.Text = "Help";
            // 
            // Help_helpFile
            // 
            this.ThirdMenuFirstItem.Name = "Help_helpFile";
            this.ThirdMenuFirstItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ThirdMenuFirstItem.Size = new System.Drawing.Size(176, 26);
            this.ThirdMenuFirstItem.Text = "Help file";
            // 
            // Help_helpFile
            // 
            this.ThirdMenuSecondItem.Name = "Help_helpFile";
            this.ThirdMenuSecondItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ThirdMenuSecondItem.Size = new System.Drawing.Size(176, 26);
            this.ThirdMenuSecondItem.Text = "Using PerfectIt";
            // 
            // Help_helpFile
            // 
            this.ThirdMenuThirdItem.Name = "Help_helpFile";
            this.ThirdMenuThirdItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ThirdMenuThirdItem.Size = new System.Drawing.Size(176, 26);
            this.ThirdMenuThirdItem.Text = "Using PerfectIt";
            // 
            // Help_about
            // 
            this.ThirdMenuFourthItem.Name = "Help_about";
            this.ThirdMenuFourthItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ThirdMenuFourthItem.Size = new System.Drawing.Size(176, 26);
            this.ThirdMenuFourthItem.Text = "What\'s new in 4.3";
            // 
            // Export_dropdown
            // 
            this.FourthDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FourthDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FourthMenuFirstItem,
            this.FourthMenuSecondItem,
            this.FourthMenuThirdItem,
            this.FourthMenuFourthItem});
            this.FourthDropDownButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.FourthDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("Export_dropdown.Image")));
            this.FourthDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FourthDropDownButton.Name = "Export_dropdown";
            this.FourthDropDownButton.Padding = new System.Windows.Forms.Padding(2, 0, 6, 0);
            this.FourthDropDownButton.ShowDropDownArrow = false;
            this.FourthDropDownButton.Size = new System.Drawing.Size(49, 29);
            this.FourthDropDownButton.Text = "Export";
            // 
            // Export_selected
            // 
            this.FourthMenuFirstItem.Name = "Export_selected";
            this.FourthMenuFirstItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.FourthMenuFirstItem.Size = new System.Drawing.Size(240, 26);
            this.FourthMenuFirstItem.Text = "Selected issues and changes";
            // 
            // Export_all
            // 
            this.FourthMenuSecondItem.Name = "Export_all";
            this.FourthMenuSecondItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.FourthMenuSecondItem.Size = new System.Drawing.Size(240, 26);
            this.FourthMenuSecondItem.Text = "Report (all issues and changes)";
            // 
            // Export_excel
            // 
            this.FourthMenuFourthItem.Name = "Export_excel";
            this.FourthMenuFourthItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.FourthMenuFourthItem.Size = new System.Drawing.Size(240, 26);
            this.FourthMenuFourthItem.Text = "Report to Excel";
            // 
            // Export_sort
            // 
            this.FourthMenuThirdItem.Name = "Export_sort";
            this.FourthMenuThirdItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.FourthMenuThirdItem.Size = new System.Drawing.Size(240, 26);
            this.FourthMenuThirdItem.Text = "Sort";
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.MainStrip);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Main";
            this.Size = new System.Drawing.Size(374, 38);
            this.MainStrip.ResumeLayout(false);
            this.MainStrip.PerformLayout();
            this.ResumeLayout(false);

        }
        private PerfectIt.TaskPaneUI.MainStripEx MainStrip;
        private PerfectIt.TaskPaneUI.MainStripDropDownButtonEx FirstDropDownButton;
        private PerfectIt.TaskPaneUI.MainStripDropDownButtonEx SecondDropDownButton;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx FirstMenuFirstItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx FirstMenuSecondItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx SecondMenuFirstItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx SecondMenuSecondItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx SecondMenuThirdItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx SecondMenuFourthItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ThirdMenuFirstItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ThirdMenuSecondItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ThirdMenuThirdItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ThirdMenuFourthItem;
        internal PerfectIt.TaskPaneUI.MainStripDropDownButtonEx ThirdDropDownButton;
        internal PerfectIt.TaskPaneUI.MainStripDropDownButtonEx FourthDropDownButton;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx FourthMenuFirstItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx FourthMenuSecondItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx FourthMenuThirdItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx FourthMenuFourthItem;
        /// <summary>
        /// Exceptions thrown by InitializeComponent are logged with their elapsed time and then
        /// rethrown, so a failed build never produces a half-made menu silently.
        /// </summary>
        public TopMenu() {
            global::PerfectIt.TaskPaneUI.TopMenu.Logger.TraceEnter(global::StringResources.GetString(564400718), null, null, null);
            long startTimestamp = System.Diagnostics.Stopwatch.GetTimestamp();
            this.components = null;
            try {
                this.InitializeComponent();
                this.InitializeMenuItems();
            }
            catch (System.Exception en0) {
                object exception = en0;
                global::PerfectIt.TaskPaneUI.TopMenu.Logger.TraceLeave(global::StringResources.GetString(564400718), null, startTimestamp, System.Diagnostics.Stopwatch.GetTimestamp(), new string[] {global::StringResources.GetString(564396372)}, new object[] {exception});
                throw;
            }
            global::PerfectIt.TaskPaneUI.TopMenu.Logger.TraceLeave(global::StringResources.GetString(564400718), null, startTimestamp, System.Diagnostics.Stopwatch.GetTimestamp(), null, null);
        }
        /// <summary>
        /// This static logger field is declared after the constructor that uses it. Static fields
        /// are initialised before any instance is created, so the field is already set when the
        /// constructor runs.
        /// </summary>
        private static TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter Logger = TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter.GetLogger(typeof(TopMenu));
    }
}

#pragma warning restore 1591
