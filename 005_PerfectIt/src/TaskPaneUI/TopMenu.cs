/*
 * Builds a fixed-size top menu strip with File, Tools, Help and Export drop-down buttons, each
 * showing text only and opening a list of menu items. The constructor runs the designer layout and
 * then InitializeMenuItems, wrapping both in entry and exit traces that record timestamps and
 * rethrow any failure.
 */
#pragma warning disable 1591

namespace PerfectIt.TaskPaneUI {
    using System;
    
    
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
        /// The strip is 374 by 32 with AutoSize and CanOverflow off, so items that do not fit are
        /// not moved into an overflow menu. Button images are read from the resource file under
        /// each button's name plus ".Image". The Export list is filled in the order Selected, All,
        /// Sort, Excel, so Sort appears above Excel.
        /// </summary>
        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(TopMenu));
            this.MainStrip = new PerfectIt.TaskPaneUI.MainStripEx();
            this.FileDropDownButton = new PerfectIt.TaskPaneUI.MainStripDropDownButtonEx();
            this.FileExportItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.FileSettingsItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ToolsDropDownButton = new PerfectIt.TaskPaneUI.MainStripDropDownButtonEx();
            this.ToolsCompareStyleSheetsItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ToolsEditStyleSheetItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ToolsCalculateInterferenceItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ToolsExploreRuleTypesItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.HelpDropDownButton = new PerfectIt.TaskPaneUI.MainStripDropDownButtonEx();
            this.HelpFileItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.HelpSecondItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.HelpThirdItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.HelpAboutItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ExportDropDownButton = new PerfectIt.TaskPaneUI.MainStripDropDownButtonEx();
            this.ExportSelectedItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ExportAllItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ExportExcelItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
            this.ExportSortItem = new PerfectIt.TaskPaneUI.MainStripMenuItemEx();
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
            this.FileDropDownButton,
            this.ToolsDropDownButton,
            this.HelpDropDownButton,
            this.ExportDropDownButton})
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
            this.FileDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FileDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileExportItem,
            this.FileSettingsItem});
            this.FileDropDownButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.FileDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("File_dropdown.Image")));
            this.FileDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FileDropDownButton.Name = "File_dropdown";
            this.FileDropDownButton.Padding = new System.Windows.Forms.Padding(2, 0, 6, 0);
            this.FileDropDownButton.ShowDropDownArrow = false;
            this.FileDropDownButton.Size = new System.Drawing.Size(41, 29);
            this.FileDropDownButton.Text = "File";
            // 
            // File_export
            // 
            this.FileExportItem.Name = "File_export";
            this.FileExportItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.FileExportItem.Size = new System.Drawing.Size(127, 26);
            this.FileExportItem.Text = "Export...";
            // 
            // File_settings
            // 
            this.FileSettingsItem.Name = "File_settings";
            this.FileSettingsItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.FileSettingsItem.Size = new System.Drawing.Size(127, 26);
            this.FileSettingsItem.Text = "Settings...";
            // 
            // menuTools
            // 
            this.ToolsDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ToolsDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolsCompareStyleSheetsItem,
            this.ToolsEditStyleSheetItem,
            this.ToolsCalculateInterferenceItem,
            this.ToolsExploreRuleTypesItem});
            this.ToolsDropDownButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.ToolsDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("Tools_dropdown.Image")));
            this.ToolsDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolsDropDownButton.Name = "Tools_dropdown";
            this.ToolsDropDownButton.Padding = new System.Windows.Forms.Padding(2, 0, 6, 0);
            this.ToolsDropDownButton.ShowDropDownArrow = false;
            this.ToolsDropDownButton.Size = new System.Drawing.Size(64, 29);
            this.ToolsDropDownButton.Text = "Tools";
            // 
            // Tools_compareStyleSheets
            // 
            this.ToolsCompareStyleSheetsItem.Name = "Tools_compareStyleSheets";
            this.ToolsCompareStyleSheetsItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ToolsCompareStyleSheetsItem.Size = new System.Drawing.Size(201, 26);
            this.ToolsCompareStyleSheetsItem.Text = "Compare style sheets...";
            // 
            // Tools_editStyleSheet
            // 
            this.ToolsEditStyleSheetItem.Name = "Tools_editStyleSheet";
            this.ToolsEditStyleSheetItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ToolsEditStyleSheetItem.Size = new System.Drawing.Size(201, 26);
            this.ToolsEditStyleSheetItem.Text = "Edit style sheets...";
            // 
            // Tools_calculateInterference
            // 
            this.ToolsCalculateInterferenceItem.Name = "Tools_calculateInterference";
            this.ToolsCalculateInterferenceItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ToolsCalculateInterferenceItem.Size = new System.Drawing.Size(201, 26);
            this.ToolsCalculateInterferenceItem.Text = "Calculate inter-rule overlaps...";
            // 
            // Tools_exploreRuleTypes
            // 
            this.ToolsExploreRuleTypesItem.Name = "Tools_exploreRuleTypes";
            this.ToolsExploreRuleTypesItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ToolsExploreRuleTypesItem.Size = new System.Drawing.Size(201, 26);
            this.ToolsExploreRuleTypesItem.Text = "Explore rule document types...";
            // 
            // menuHelp
            // 
            this.HelpDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.HelpDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HelpFileItem,
            this.HelpSecondItem,
            this.HelpThirdItem,
            this.HelpAboutItem});
            this.HelpDropDownButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.HelpDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("Help_dropdown.Image")));
            this.HelpDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.HelpDropDownButton.Name = "Help_dropdown";
            this.HelpDropDownButton.Padding = new System.Windows.Forms.Padding(2, 0, 6, 0);
            this.HelpDropDownButton.ShowDropDownArrow = false;
            this.HelpDropDownButton.Size = new System.Drawing.Size(85, 29);
            this.HelpDropDownButton.Text = "Help";
            // 
            // Help_helpFile
            // 
            this.HelpFileItem.Name = "Help_helpFile";
            this.HelpFileItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.HelpFileItem.Size = new System.Drawing.Size(176, 26);
            this.HelpFileItem.Text = "Help file";
            // 
            // Help_helpFile
            // 
            this.HelpSecondItem.Name = "Help_helpFile";
            this.HelpSecondItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.HelpSecondItem.Size = new System.Drawing.Size(176, 26);
            this.HelpSecondItem.Text = "Using PerfectIt";
            // 
            // Help_helpFile
            // 
            this.HelpThirdItem.Name = "Help_helpFile";
            this.HelpThirdItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.HelpThirdItem.Size = new System.Drawing.Size(176, 26);
            this.HelpThirdItem.Text = "Using PerfectIt";
            // 
            // Help_about
            // 
            this.HelpAboutItem.Name = "Help_about";
            this.HelpAboutItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.HelpAboutItem.Size = new System.Drawing.Size(176, 26);
            this.HelpAboutItem.Text = "What\'s new in 4.3";
            // 
            // Export_dropdown
            // 
            this.ExportDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ExportDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ExportSelectedItem,
            this.ExportAllItem,
            this.ExportSortItem,
            this.ExportExcelItem});
            this.ExportDropDownButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.ExportDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("Export_dropdown.Image")));
            this.ExportDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ExportDropDownButton.Name = "Export_dropdown";
            this.ExportDropDownButton.Padding = new System.Windows.Forms.Padding(2, 0, 6, 0);
            this.ExportDropDownButton.ShowDropDownArrow = false;
            this.ExportDropDownButton.Size = new System.Drawing.Size(49, 29);
            this.ExportDropDownButton.Text = "Export";
            // 
            // Export_selected
            // 
            this.ExportSelectedItem.Name = "Export_selected";
            this.ExportSelectedItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ExportSelectedItem.Size = new System.Drawing.Size(240, 26);
            this.ExportSelectedItem.Text = "Selected issues and changes";
            // 
            // Export_all
            // 
            this.ExportAllItem.Name = "Export_all";
            this.ExportAllItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ExportAllItem.Size = new System.Drawing.Size(240, 26);
            this.ExportAllItem.Text = "Report (all issues and changes)";
            // 
            // Export_excel
            // 
            this.ExportExcelItem.Name = "Export_excel";
            this.ExportExcelItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ExportExcelItem.Size = new System.Drawing.Size(240, 26);
            this.ExportExcelItem.Text = "Report to Excel";
            // 
            // Export_sort
            // 
            this.ExportSortItem.Name = "Export_sort";
            this.ExportSortItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ExportSortItem.Size = new System.Drawing.Size(240, 26);
            this.ExportSortItem.Text = "Sort";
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
        private PerfectIt.TaskPaneUI.MainStripDropDownButtonEx FileDropDownButton;
        private PerfectIt.TaskPaneUI.MainStripDropDownButtonEx ToolsDropDownButton;
        /// <summary>
        /// The menu items are internal so other code in the assembly can reach them, while the File
        /// and Tools buttons stay private.
        /// </summary>
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx FileExportItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx FileSettingsItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ToolsCompareStyleSheetsItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ToolsEditStyleSheetItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ToolsCalculateInterferenceItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ToolsExploreRuleTypesItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx HelpFileItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx HelpSecondItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx HelpThirdItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx HelpAboutItem;
        internal PerfectIt.TaskPaneUI.MainStripDropDownButtonEx HelpDropDownButton;
        internal PerfectIt.TaskPaneUI.MainStripDropDownButtonEx ExportDropDownButton;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ExportSelectedItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ExportAllItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ExportSortItem;
        internal PerfectIt.TaskPaneUI.MainStripMenuItemEx ExportExcelItem;
        public TopMenu() {
            global::PerfectIt.TaskPaneUI.TopMenu.Logger.TraceEnter(global::StringResources.GetString(564400718), null, null, null);
            long startTimestamp = System.Diagnostics.Stopwatch.GetTimestamp();
            this.components = null;
            try {
                this.InitializeComponent();
                // InitializeMenuItems runs only after the designer layout has created every item.
                this.InitializeMenuItems();
            }
            catch (System.Exception exception) {
                global::PerfectIt.TaskPaneUI.TopMenu.Logger.TraceLeave(global::StringResources.GetString(564400718), null, startTimestamp, System.Diagnostics.Stopwatch.GetTimestamp(), new string[] {global::StringResources.GetString(564396372)}, new object[] {exception});
                throw;
            }
            global::PerfectIt.TaskPaneUI.TopMenu.Logger.TraceLeave(global::StringResources.GetString(564400718), null, startTimestamp, System.Diagnostics.Stopwatch.GetTimestamp(), null, null);
        }
        /// <summary>
        /// Although declared last, this static field is set during type initialization, before any
        /// constructor runs, so the constructor's trace calls can already use it.
        /// </summary>
        private static TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter Logger = TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter.GetLogger(typeof(TopMenu));
    }
}

#pragma warning restore 1591
