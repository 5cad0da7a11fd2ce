using System;
using System.Windows.Forms;
using AddinExpress.WD;
using TorvoTor.PerfectIt.Core.Checks.Configuration;

namespace PerfectIt
{
    public partial class PerfectItTaskPane
    {
        private Control perfectItControl;

        /// <summary>The pane's home tab of commands.</summary>
        private Control Control => perfectItControl ??= new PerfectItControl();

        /// <summary>
        /// Builds the pane's own components and joins the task pane's events to their handlers;
        /// the panes inside are built, and their handlers joined, when first shown.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            balloonTimer = new Timer(components) { Interval = 8000 };
            balloonTimer.Tick += OnBalloonTimerTick;

            SuspendLayout();
            AutoScroll = true;
            BackColor = System.Drawing.SystemColors.Window;
            ClientSize = new System.Drawing.Size(300, 600);
            Name = "PerfectItTaskPane";
            ADXBeforeTaskPaneShow += OnBeforeTaskPaneShow;
            ADXAfterTaskPaneShow += OnAfterTaskPaneShow;
            ADXAfterTaskPaneShow += OnTaskPaneShown;
            ADXSplitterMove += OnSplitterMove;
            Load += OnApplyLicense;
            SizeChanged += UpdatePoweredByVisibility;
            ResumeLayout(false);

            var lists = EnsureTaskListContainerPane();
            foreach (var list in new[] { lists.MainListBox, lists.ReverseListBox, lists.ExtraMainListBox, lists.ExtraReverseListBox, lists.TaskListBox })
            {
                list.ErrorSelected += OnErrorSelected;
            }

            // Choosing a row selects its text in the document; each handler acts while its list is on top.
            lists.LastListbox.SelectedIndexChanged += OnMainSelectionChanged;
            lists.ReverseListBox.SelectedIndexChanged += OnReverseSelectionChangedAsync;
            lists.ExtraMainListBox.SelectedIndexChanged += OnExtraMainSelectionChanged;
            lists.ExtraReverseListBox.SelectedIndexChanged += OnExtraReverseSelectionChanged;
            lists.TaskListBox.SelectedIndexChanged += OnSelectionChanged;
        }

        /// <summary>Shows the progress of the run on the wait form.</summary>
        private void QueueViewRefresh(int percent)
        {
            uiDispatcher?.InvokeAsync(() =>
            {
                if (waitForm != null)
                {
                    waitForm.ResetProgress();
                    waitForm.AddToProgress(percent);
                }
            });
        }
    }
}
