using System.Drawing;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The task list's controls under the names the task pane uses. The five stacked result
    /// lists of the designer hold, from front to back, the tasks, the extra reverse forms, the
    /// extra main forms, the reverse forms and the main forms of the current group (the pane's
    /// *ListboxVisible methods bring them forward under their match-list names; the keyboard's
    /// lists of the preferred and alternative fix and of the categories are the main, reverse and
    /// task lists); the filters and the footer buttons are added here.
    /// </summary>
    public partial class TaskListContainerPane
    {
        // The five result lists, each under all the names the pane gives it.
        /// <summary>
        /// The main forms' list; while the task list is shown (the Tasks and Reports views), the
        /// task list, which the Reports view fills under this name.
        /// </summary>
        internal AdvancedListBox MainListBox => PrimaryListBox.Visible ? PrimaryListBox : VisibleListBox;
        internal AdvancedListBox mainListBox => VisibleListBox;
        internal AdvancedListBox MainMatchesFixesListBox => VisibleListBox;
        internal AdvancedListBox MainMatchesList => VisibleListBox;
        internal AdvancedListBox lstResults => VisibleListBox;
        internal AdvancedListBox matchListBox => VisibleListBox;
        internal AdvancedListBox LastListbox => VisibleListBox;
        internal AdvancedListBox fixListOriginalText => VisibleListBox;
        internal AdvancedListBox PreferredListBox => VisibleListBox;

        internal AdvancedListBox ReverseListBox => QuaternaryListBox;
        internal AdvancedListBox mainReversedListBox => QuaternaryListBox;
        internal AdvancedListBox ReverseMatchesFixesListBox => QuaternaryListBox;
        internal AdvancedListBox ReverseRangesList => QuaternaryListBox;
        internal AdvancedListBox fixListAlternatives => QuaternaryListBox;
        internal AdvancedListBox AlternativeListBox => QuaternaryListBox;

        internal AdvancedListBox ExtraMainListBox => TertiaryListBox;
        internal AdvancedListBox additionalMainListBox => TertiaryListBox;
        internal AdvancedListBox ExtraMainMatchListbox => TertiaryListBox;

        internal AdvancedListBox ExtraReverseListBox => SecondaryListBox;
        internal AdvancedListBox additionalReversedListBox => SecondaryListBox;
        internal AdvancedListBox ReverseExtraListbox => SecondaryListBox;

        internal AdvancedListBox TaskListBox => PrimaryListBox;
        internal AdvancedListBox listBoxAdditionalTasks => PrimaryListBox;
        internal AdvancedListBox CategoryListBox => PrimaryListBox;

        // Footer: selection boxes, progress, links and buttons.
        internal System.Windows.Forms.CheckBox PrimaryCheckBox => OptionCheckBox;
        internal System.Windows.Forms.CheckBox SecondaryCheckBox => AlternateCheckBox;
        internal TorvoTor.Controls.ProgressBar ProgressBar => ProgressIndicator;
        internal TorvoTor.Controls.ProgressBar ProgressBarCheck => ProgressIndicator;

        /// <summary>Cancels a run of all checks (shown while one runs).</summary>
        internal TorvoTor.Controls.LinkLabel CancelRunLink => ActionLink;

        /// <summary>Fixes all issues of the group.</summary>
        internal System.Windows.Forms.LinkLabel FixAllLink;

        internal System.Windows.Forms.CheckBox PreferredCheckBox;
        internal System.Windows.Forms.CheckBox AlternativeCheckBox;
        internal System.Windows.Forms.CheckBox checkBeforeBreaks;
        internal System.Windows.Forms.CheckBox checkAfterBreaks;
        internal System.Windows.Forms.Button ApplyButton;
        internal System.Windows.Forms.Button buttonMainTakenToHere;
        internal System.Windows.Forms.Button buttonReversedCHecTakenToHere;
        internal System.Windows.Forms.Button buttonAdditionalMainTakenToHere;

        /// <summary>Notice that the group holds more than one change.</summary>
        internal System.Windows.Forms.Label MultipleChangesLabel;

        // Header: the summary of the check's results and the filters of the task list.
        internal System.Windows.Forms.Label resultsSummaryForThisFunction;
        internal FilterComboBox TaskFilterComboBox;
        internal FilterComboBox TaskSortTypeFilterComboBox;
        internal FilterComboBox GroupFilterComboBox;
        internal FilterComboBox SeverityFilterComboBox;
        internal FilterComboBox CategoryFilterComboBox;

        private FlowLayoutPanel headerPanel;
        private FlowLayoutPanel footerButtons;

        /// <summary>The height the instruction banner (the results summary and filters) takes above the lists.</summary>
        internal int InstructionBannerHeight() => headerPanel.Visible ? headerPanel.Height : 0;

        private static FilterComboBox Filter(string name) => new FilterComboBox { Name = name, Width = 140, Visible = false };

        private static System.Windows.Forms.Button FooterButton(string name, string text) =>
            new System.Windows.Forms.Button { Name = name, Text = text, AutoSize = true, Visible = false };

        private static System.Windows.Forms.CheckBox FooterCheck(string name, string text) =>
            new System.Windows.Forms.CheckBox { Name = name, Text = text, AutoSize = true, Visible = false };

        private void InitializeExtraControls()
        {
            resultsSummaryForThisFunction = new System.Windows.Forms.Label { Name = "resultsSummaryForThisFunction", AutoSize = true, Margin = new Padding(4, 4, 4, 0) };
            TaskFilterComboBox = Filter("TaskFilterComboBox");
            TaskSortTypeFilterComboBox = Filter("TaskSortTypeFilterComboBox");
            GroupFilterComboBox = Filter("GroupFilterComboBox");
            SeverityFilterComboBox = Filter("SeverityFilterComboBox");
            CategoryFilterComboBox = Filter("CategoryFilterComboBox");
            headerPanel = new FlowLayoutPanel { Name = "headerPanel", Dock = DockStyle.Top, AutoSize = true, WrapContents = true };
            headerPanel.Controls.AddRange(new Control[] { resultsSummaryForThisFunction, TaskFilterComboBox, TaskSortTypeFilterComboBox,
                GroupFilterComboBox, SeverityFilterComboBox, CategoryFilterComboBox });
            Controls.Add(headerPanel);
            headerPanel.SendToBack();

            FixAllLink = new System.Windows.Forms.LinkLabel { Name = "LinkError1", Text = "Fix all", AutoSize = true };
            MultipleChangesLabel = new System.Windows.Forms.Label { Name = "fcn", Text = "This group has more than one change.", AutoSize = true, Visible = false };
            PreferredCheckBox = FooterCheck("PreferredFromCombobox", "Preferred");
            AlternativeCheckBox = FooterCheck("AlternativeFromCombobox", "Alternative");
            checkBeforeBreaks = FooterCheck("checkBeforeBreaks", "Before breaks");
            checkAfterBreaks = FooterCheck("checkAfterBreaks", "After breaks");
            ApplyButton = FooterButton("ApplyButton", "Apply");
            buttonMainTakenToHere = FooterButton("buttonMainTakenToHere", "Go to");
            buttonReversedCHecTakenToHere = FooterButton("buttonReversedCHecTakenToHere", "Go to");
            buttonAdditionalMainTakenToHere = FooterButton("buttonAdditionalMainTakenToHere", "Go to");
            footerButtons = new FlowLayoutPanel { Name = "footerButtons", Dock = DockStyle.Bottom, AutoSize = true, WrapContents = true };
            footerButtons.Controls.AddRange(new Control[] { FixAllLink, MultipleChangesLabel, PreferredCheckBox, AlternativeCheckBox,
                checkBeforeBreaks, checkAfterBreaks, ApplyButton, buttonMainTakenToHere, buttonReversedCHecTakenToHere, buttonAdditionalMainTakenToHere });
            Controls.Add(footerButtons);
            footerButtons.SendToBack();
        }
    }
}
