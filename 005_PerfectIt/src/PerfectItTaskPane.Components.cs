/*
 * Builds and rearranges the controls of a Word task pane for the view the model is in. When the
 * pane is docked left or right it uses a vertical stacked layout; otherwise it uses a column
 * layout. Each child pane is created lazily by an Ensure method (or the CheckDetailsHolder
 * property) the first time it is asked for, wired to its handlers once, and reused on every later
 * layout pass. ShowView is the central path: it records the view on the model, clears the pane,
 * resets docking, picks a container and places the cached panes into its cells. SetPosition reruns
 * ShowView, and the resize and indicator-visibility events feed back into the task list width and
 * the vertical container's minimum height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.WD;
using TorvoTor.Controls.Utilities;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.UI.Winforms.Views;
using PerfectIt.DataTypes;
using PerfectIt.TaskPaneUI;
// ReSharper disable RedundantAssignment

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        #region Members
        /// <summary>
        /// Rebuilds the pane for the given view. The child panes are cached fields, so clearing
        /// Controls only detaches them. Their handlers and state survive, and the same instances
        /// are added back in their new places.
        /// </summary>
        private void ShowView(CurrentViews thisView)
        {
            // Stored first because the minimum-size callback below reads Model.CurrentView during
            // the layout this call triggers.
            Model.CurrentView = thisView;

            // Suspending layout lets the clear and the many adds settle in a single pass at
            // ResumeLayout, instead of relaying out after each change.
            SuspendLayout();
            Controls.Clear();

            // Docking is reset on every call because the horizontal branch later switches some
            // panes to Left, and that setting stays on the cached instances between calls.
            if (thisView == CurrentViews.Loading)
            {
                EnsureLoadingPane().Dock = DockStyle.Top;
            }
            else
            {
                EnsureIndicatorsPane().Dock = DockStyle.Bottom;
                EnsureStartButtonsPane().Dock = DockStyle.Top;
                EnsureStartInstructionsPane().Dock = DockStyle.Top;
                EnsureStartInstructionsPane().Dock = DockStyle.Top;
                EnsureErrorNavigationPane().Dock = DockStyle.Top;
                EnsurePoweredByPane().Dock = DockStyle.Top;
                EnsureMultiCheckPane().Dock = DockStyle.Top;
                EnsureTaskListContainerPane().Dock = DockStyle.Left;
            }

            // Reads the stored taskPanePosition field set through SetPosition, whereas
            // IsVerticalLayout reads Item.Position.
            if (GetPosition() == ADXWordTaskPanePosition.Left || GetPosition() == ADXWordTaskPanePosition.Right)
            {
                // The container, its LayoutResize handler and its minimum-size callback are set up
                // only on first use; later calls just clear and refill it.
                if (verticalContainer == null)
                {
                    verticalContainer = new TaskPaneUI.VerticalContainer();
                    verticalContainer.LayoutResize += ResizeTaskListWidth;
                    // Reports the height the content needs and leaves the width at zero. For
                    // example, in the Start view with the start buttons pane's Bottom at 120 and
                    // bottom margin 6, the result is 126. If the indicators pane is visible with
                    // height 40 and vertical margin 8, the result becomes 174.
                    verticalContainer.ContentLayout.GetMinimumSize = () =>
                    {
                        // The callback stays attached after the pane moves to a horizontal
                        // position, so in that case it returns an empty size.
                        if (IsVerticalLayout() && verticalContainer != null)
                        {
                            var result = Size.Empty;

                            switch (Model.CurrentView)
                            {
                                case CurrentViews.Loading:
                                    result.Height = EnsureLoadingPane().Bottom + EnsureLoadingPane().Margin.Bottom;
                                    break;
                                case CurrentViews.Start:
                                    result.Height = EnsureStartButtonsPane().Bottom + EnsureStartButtonsPane().Margin.Bottom;
                                    break;
                                case CurrentViews.Tasks:
                                case CurrentViews.Reports:
                                    // The task and report views take their height from the
                                    // compactWidth field minus the task list's instruction banner
                                    // height.
                                    result.Height = (compactWidth - EnsureTaskListContainerPane().InstructionBannerHeight());
                                    break;
                                default:
                                    // Any view not listed above, which gets the check details
                                    // layout, starts from fullPaneHeight. It then subtracts the
                                    // banner height and the offset reported by the current check
                                    // info pane.
                                    result.Height = fullPaneHeight
                                                    - EnsureTaskListContainerPane().InstructionBannerHeight()
                                                    - CurrentCheckInfo.GetAdvancedHeightOffset();
                                    break;
                            }

                            // The indicators pane is created hidden, so its height only counts
                            // once it is shown. OnIndicatorsVisibleChanged asks the container to
                            // update its layout when that changes.
                            if (EnsureIndicatorsPane().Visible)
                            {
                                result.Height += (EnsureIndicatorsPane().Height + EnsureIndicatorsPane().Margin.Vertical);
                            }

                            return result;
                        }
                        else
                        {
                            return Size.Empty;
                        }
                    };
                }
                // Removes the panes placed for the previous view before this view's set is added.
                verticalContainer.Clear();
                Controls.Add(verticalContainer);

                // The second number is the row in the content grid, and it fixes the vertical
                // order. In every non-loading view the multi-check pane goes to row 5 and the
                // indicators pane to row 6, so the views differ in which of the upper rows they
                // fill.
                switch (thisView)
                {
                    case CurrentViews.Loading:
                        verticalContainer.ContentLayout.Controls.Add(EnsureLoadingPane(), 0, 0);
                        break;
                    case CurrentViews.Start:
                        verticalContainer.ContentLayout.Controls.Add(EnsureStartButtonsPane(), 0, 1);
                        verticalContainer.ContentLayout.Controls.Add(EnsurePoweredByPane(), 0, 4);
                        verticalContainer.ContentLayout.Controls.Add(EnsureMultiCheckPane(), 0, 5);
                        verticalContainer.ContentLayout.Controls.Add(EnsureIndicatorsPane(), 0, 6);
                        // The top menu sits in the header of every non-loading view, in both
                        // layouts.
                        verticalContainer.HeaderPanel.Controls.Add(EnsureTopMenu());
                        break;
                    case CurrentViews.Tasks:
                    case CurrentViews.Reports:
                        verticalContainer.ContentLayout.Controls.Add(EnsureStartInstructionsPane(), 0, 1);
                        verticalContainer.ContentLayout.Controls.Add(EnsureTaskListContainerPane(), 0, 3);
                        verticalContainer.ContentLayout.Controls.Add(EnsureErrorNavigationPane(), 0, 4);
                        verticalContainer.ContentLayout.Controls.Add(EnsureMultiCheckPane(), 0, 5);
                        verticalContainer.ContentLayout.Controls.Add(EnsureIndicatorsPane(), 0, 6);
                        verticalContainer.HeaderPanel.Controls.Add(EnsureTopMenu());
                        break;
                    default:
                        // Reading CheckDetailsHolder creates and wires the holder on first access,
                        // just as the Ensure methods do.
                        verticalContainer.ContentLayout.Controls.Add(CheckDetailsHolder, 0, 0);
                        verticalContainer.ContentLayout.Controls.Add(EnsureTaskListContainerPane(), 0, 3);
                        verticalContainer.ContentLayout.Controls.Add(EnsureErrorNavigationPane(), 0, 4);
                        verticalContainer.ContentLayout.Controls.Add(EnsureMultiCheckPane(), 0, 5);
                        verticalContainer.ContentLayout.Controls.Add(EnsureIndicatorsPane(), 0, 6);
                        verticalContainer.HeaderPanel.Controls.Add(EnsureTopMenu());
                        break;
                }
            }
            else
            {
                // Unlike the vertical container, this one has no resize handler or size callback
                // attached.
                if (horizontalContainer == null)
                    horizontalContainer = new TaskPaneUI.HorizontalContainer();

                horizontalContainer.Clear();

                // Records the pane's current height. ResizeTaskListWidth also writes this field,
                // but only while the layout is vertical.
                initialPosition = Height;
                // These column panels are reused between calls, so their previous contents are
                // removed before the new view fills them.
                leftColumnPanel.Controls.Clear();
                middlePanel.Controls.Clear();
                rightPanel.Controls.Clear();

                Controls.Add(horizontalContainer);
                // Overrides the Top docking set earlier in this call so these panes fill their
                // cells side by side.
                EnsureTaskListContainerPane().Dock = DockStyle.Left;
                EnsureMultiCheckPane().Dock = DockStyle.Left;

                switch (thisView)
                {
                    case CurrentViews.Loading:
                        horizontalContainer.ContentLayout.Controls.Add(EnsureLoadingPane(), 0, 0);
                        break;
                    case CurrentViews.Start:
                        // The order of Add calls matters inside a docked panel: Windows Forms
                        // docks children according to their position in the collection, so
                        // reordering these lines changes the visual stacking.
                        leftColumnPanel.Controls.Add(EnsureIndicatorsPane());
                        leftColumnPanel.Controls.Add(EnsureStartButtonsPane());

                        leftColumnPanel.Controls.Add(EnsureStartInstructionsPane());
                        horizontalContainer.ContentLayout.Controls.Add(leftColumnPanel, 0, 0);
                        horizontalContainer.ContentLayout.Controls.Add(EnsureMultiCheckPane(), 2, 0);

                        horizontalContainer.HeaderPanel.Controls.Add(EnsureTopMenu());
                        break;
                    case CurrentViews.Tasks:
                    case CurrentViews.Reports:
                        // Docked Left only for task and report views; in the Start view it keeps
                        // the Top docking set at the start of the call.
                        EnsureStartInstructionsPane().Dock = DockStyle.Left;

                        leftColumnPanel.Controls.Add(EnsureStartInstructionsPane());
                        leftColumnPanel.Controls.Add(EnsureIndicatorsPane());
                        horizontalContainer.ContentLayout.Controls.Add(leftColumnPanel, 0, 0);

                        horizontalContainer.ContentLayout.Controls.Add(EnsureTaskListContainerPane(), 1, 0);
                        horizontalContainer.ContentLayout.Controls.Add(EnsureErrorNavigationPane(), 2, 0);
                        horizontalContainer.ContentLayout.Controls.Add(EnsureMultiCheckPane(), 3, 0);
                        horizontalContainer.HeaderPanel.Controls.Add(EnsureTopMenu());
                        break;
                    default:
                        leftColumnPanel.Controls.Add(EnsureIndicatorsPane());
                        leftColumnPanel.Controls.Add(CheckDetailsHolder);

                        horizontalContainer.ContentLayout.Controls.Add(leftColumnPanel, 0, 0);
                        horizontalContainer.ContentLayout.Controls.Add(EnsureTaskListContainerPane(), 1, 0);
                        // In the check details views the navigation pane is wrapped in
                        // middlePanel, whereas task views put it straight into column 2.
                        middlePanel.Controls.Add(EnsureErrorNavigationPane());
                        horizontalContainer.ContentLayout.Controls.Add(middlePanel, 2, 0);
                        horizontalContainer.ContentLayout.Controls.Add(EnsureMultiCheckPane(), 3, 0);
                        horizontalContainer.HeaderPanel.Controls.Add(EnsureTopMenu());
                        break;
                }

                // Forces the horizontal container to repaint after its contents change. The
                // vertical branch has no matching call here.
                horizontalContainer.Refresh();
            }
            ResumeLayout();
        }

        /// <summary>
        /// Applies the given Office colour scheme by handing each control found by
        /// Utils.EnumControls, starting from this pane, to RibbonFunctions.SetColours.
        /// </summary>
        internal void ApplyColorScheme(OfficeColorScheme scheme)
        {
            Utils.EnumControls(this, c => { return RibbonFunctions.SetColours(c, scheme); });
        }

        /// <summary>
        /// Runs on the vertical container's LayoutResize event. OnIndicatorsVisibleChanged also
        /// calls it directly, passing the content layout as sender and null event arguments. With a
        /// sender 300 wide and a horizontal margin of 6, the task list becomes 294 wide.
        /// </summary>
        private void ResizeTaskListWidth(object sender, EventArgs e)
        {
            // Does nothing in a horizontal layout or before the vertical container exists.
            if (IsVerticalLayout() && verticalContainer != null)
            {
                // Senders that are not controls are ignored, since their size cannot be read.
                if (sender is Control c)
                {
                    initialPosition = c.Height;
                    EnsureTaskListContainerPane().Width = c.Width - c.Margin.Horizontal;
                }
            }
        }

        /// <summary>
        /// Created hidden. The VisibleChanged hook is attached once here, so every later show or
        /// hide recomputes the vertical layout.
        /// </summary>
        internal TaskPaneUI.IndicatorsPane EnsureIndicatorsPane()
        {
            if (indicatorsPane == null)
            {
                indicatorsPane = new TaskPaneUI.IndicatorsPane {Visible = false};

                indicatorsPane.VisibleChanged += OnIndicatorsVisibleChanged;
            }

            return indicatorsPane;
        }

        private void OnIndicatorsVisibleChanged(object sender, EventArgs e)
        {
            // Only the vertical container reacts; in a horizontal layout a visibility change
            // triggers no extra work here.
            if (verticalContainer != null)
            {
                ResizeTaskListWidth(verticalContainer.ContentLayout, null);
                verticalContainer.UpdateLayout();
            }
        }

        #region MultiDoc

        /// <summary>
        /// Built from MultiDocSettings at first use and starts hidden, so showing it is left to
        /// other code.
        /// </summary>
        internal TaskPaneUI.MultiCheckContainerPane EnsureMultiCheckPane()
        {
            if (multiCheckPane == null)
            {
                multiCheckPane = new TaskPaneUI.MultiCheckContainerPane(MultiDocSettings)
                {
                    Dock = DockStyle.Top,
                    Visible = false
                };
                multiCheckPane.btnMultiDocSettings.Click += OnMultiDocSettingsClick;
                multiCheckPane.btnRunMultiDoc.Click += MultiDocButton_Click;
            }

            return multiCheckPane;
        }

        #endregion

        /// <summary>
        /// Created on first use and then shared by the task, report and check details views. Its
        /// three buttons are wired here once.
        /// </summary>
        internal TaskPaneUI.ErrorNavigationPane EnsureErrorNavigationPane()
        {
            if (errorNavigationPane == null)
            {
                errorNavigationPane = new TaskPaneUI.ErrorNavigationPane {Dock = DockStyle.Top};
                errorNavigationPane.NextButton.Click += OnNextClickedAsync;
                errorNavigationPane.PreviousButton.Click += OnPreviousClickedAsync;
                errorNavigationPane.SkipButton.Click += (ForwardAndTrace_Click);
            }
            return errorNavigationPane;
        }

        /// <summary>
        /// Has no handlers of its own; only its docking is set here and in ShowView.
        /// </summary>
        internal TaskPaneUI.StartInstructionsPane EnsureStartInstructionsPane()
        {
            if (startInstructionsPane == null)
            {
                startInstructionsPane = new TaskPaneUI.StartInstructionsPane {Dock = DockStyle.Top};
            }
            return startInstructionsPane;
        }

        /// <summary>
        /// The constructor receives the logger plus StartCheckAsync and ActivateProduct as
        /// callbacks. The preset picker, start button and manage-presets link are then hooked to
        /// handlers on this class.
        /// </summary>
        internal TaskPaneUI.StartButtonsPane EnsureStartButtonsPane()
        {
            if (startButtonsPane == null)
            {
                startButtonsPane = new TaskPaneUI.StartButtonsPane(Logger, StartCheckAsync, ActivateProduct) {Dock = DockStyle.Top};
                startButtonsPane.presetPicker.SelectedIndexChanged += HandleStyleDropDownSelected;
                startButtonsPane.btnStartProof.Click += OnStylesUpdated;
                startButtonsPane.linkManagePresets.Click += ForwardAndTrace_Click;
            }
            return startButtonsPane;
        }

        internal TaskPaneUI.PoweredByPane EnsurePoweredByPane()
        {
            if (poweredByPane == null)
            {
                poweredByPane = new TaskPaneUI.PoweredByPane {Dock = DockStyle.Top};
            }
            return poweredByPane;
        }

        /// <summary>
        /// Used alone in the Loading view, in row 0 of whichever container is active.
        /// </summary>
        internal TaskPaneUI.LoadingPane EnsureLoadingPane()
        {
            if (loadingPane == null)
            {
                loadingPane = new TaskPaneUI.LoadingPane();
                loadingPane.Dock = DockStyle.Top;

            }
            return loadingPane;
        }

        /// <summary>
        /// Creates the check details holder on first access and wires its repeat, see-more,
        /// fix-choice and browser-navigation events exactly once.
        /// </summary>
        public CheckDetailsHolderPane CheckDetailsHolder
        {
            get
            {
                if (checkDetailsHolder == null)
                {
                    checkDetailsHolder = new CheckDetailsHolderPane();

                    checkDetailsHolder.Dock=DockStyle.Top;
                    checkDetailsHolder.CurrentCheckInfo.buttonRepeat.Click += (OnRepeatCheckClickedAsync);
                    checkDetailsHolder.CurrentCheckInfo.buttonSeeMore.Click += OnSeeMoreClick;
                    checkDetailsHolder.FixContainer.PreferredRadioButton.Click +=(OnPreferredFixClickedAsync);
                    checkDetailsHolder.FixContainer.AlternativeRadioButton.Click +=(OnAlternativeFixClickedAsync);
                    checkDetailsHolder.DetailedExplanation.BrowserNavigating += WebBrowser1Navigating;
                }

                return checkDetailsHolder;
            }
        }
        /// <summary>
        /// This and the next two properties forward to the holder, so reading any of them creates
        /// and wires the holder if it does not exist yet.
        /// </summary>
        public CurrentCheckInfoPane CurrentCheckInfo => CheckDetailsHolder.CurrentCheckInfo;

        public FixContainerPane FixContainer => CheckDetailsHolder.FixContainer;

        public DetailedExplanationPane  DetailedExplanation => CheckDetailsHolder.DetailedExplanation;

        /// <summary>
        /// Asks the holder to show its detailed explanation when the see-more button is clicked.
        /// </summary>
        private void OnSeeMoreClick(object sender, EventArgs e)
        {
            CheckDetailsHolder.ShowDetailedExplanation();
        }

        /// <summary>
        /// Creates the task list on first use. Each filter combo box gets a selection handler and
        /// ApplyStandardHighLighting with RefreshAfterCheckSelection as its callback.
        /// </summary>
        internal TaskPaneUI.TaskListContainerPane EnsureTaskListContainerPane()
        {
            if (taskListContainer == null)
            {
                taskListContainer = new TaskPaneUI.TaskListContainerPane();


                taskListContainer.Dock = DockStyle.Top;
                taskListContainer.FixAllLink.LinkClicked += HandleLinkClicked;

                taskListContainer.CategoryFilterComboBox.SelectedIndexChanged += OnSelectionChanged;
                taskListContainer.SeverityFilterComboBox.SelectedIndexChanged += OnExtraReverseSelectionChanged;
                taskListContainer.GroupFilterComboBox.SelectedIndexChanged += OnReverseSelectionChangedAsync;
                taskListContainer.TaskSortTypeFilterComboBox.SelectedIndexChanged +=OnExtraMainSelectionChanged;
                taskListContainer.TaskFilterComboBox.SelectedIndexChanged += (sender, e) =>
                {
                    // The task filter change is logged with the box's current text; this handler
                    // does nothing else.
                    Logger.LogUserActionDetails(LoggingEvents.ChangedTaskFilter,taskListContainer.TaskFilterComboBox.Text);
                };
                // Both break checkboxes share one handler, so either change takes the same path.
                taskListContainer.checkAfterBreaks.CheckedChanged += OnMainSelectionChanged;
                taskListContainer.checkBeforeBreaks.CheckedChanged += OnMainSelectionChanged;
                taskListContainer.TaskFilterComboBox.ApplyStandardHighLighting(RefreshAfterCheckSelection);
                taskListContainer.TaskSortTypeFilterComboBox.ApplyStandardHighLighting(RefreshAfterCheckSelection);
                taskListContainer.GroupFilterComboBox.ApplyStandardHighLighting(RefreshAfterCheckSelection);
                taskListContainer.SeverityFilterComboBox.ApplyStandardHighLighting(RefreshAfterCheckSelection);
                taskListContainer.CategoryFilterComboBox.ApplyStandardHighLighting(RefreshAfterCheckSelection);
            }

            return taskListContainer;
        }

        /// <summary>
        /// Creates the top menu once and wires every menu item. Since the menu is reused across
        /// views and layouts, these subscriptions are made only on first creation.
        /// </summary>
        internal TaskPaneUI.TopMenu EnsureTopMenu()
        {
            if (topMenu == null)
            {
                topMenu = new TopMenu {Dock = DockStyle.Top};


                topMenu.menuOptions.Click += OptionsMenuItemClick;
                topMenu.menuTaskPaneHorizontal.Click += OnHideRequested;
                topMenu.menuTaskPaneVertical.Click += (OnRerunCheckClickedAsync);
                topMenu.menuRefreshSettings.Click += (OnRepeatCheckClickedAsync);
                topMenu.menuReset.Click += OnRunChecksAsync;
                topMenu.menuLaunchInSituQA.Click += OnStartCheckClickedAsync;
                topMenu.menuLaunchSharedQA.Click += OnRunAllChecksClickedAsync;
                topMenu.menuLaunchPresetManagement.Click += OnManageStylesClicked;
                topMenu.menuLaunchStyleManagement.Click += this.ManageStylesClick;
                topMenu.menuAlwaysPreferSecond.Click += OnAlwaysPreferClicked;
                topMenu.menuNeverFind.Click += (sender, e) => OnNeverFindClicked();
                topMenu.menuNeverFindEither.Click += OnNeverFindEitherClicked;
                // The teach choices are rebuilt each time the drop-down opens, so they reflect the
                // state at that moment.
                topMenu.CheckDropDownButton.DropDownOpening += (sender, e) => ShowTeachChoices();

                topMenu.menuHelp.Click += OnGettingStartedClicked;
                topMenu.menuDebug.Click += OnUnderstandingTestsClicked;
                topMenu.menuExportDebug.Click += OnActivateRequested;

                topMenu.menuAbout.Click += (sender, e) =>
                {
                    RibbonFunctions.AboutPerfectIt(LicenseRegistration);
                };
            }
            return topMenu;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Treats the pane as vertical when Item is null, so the vertical rules apply until a pane
        /// item exists.
        /// </summary>
        internal bool IsVerticalLayout()
        {
            if (this.Item != null)
            {
                return Item.Position == ADXWordTaskPanePosition.Left ||
                       Item.Position == ADXWordTaskPanePosition.Right;
            }

            return true;
        }

        internal ADXWordTaskPanePosition GetPosition()
        {
            return taskPanePosition;
        }

        /// <summary>
        /// A repeated value returns without rebuilding. A new value reruns ShowView with the view
        /// DetermineView picks from currentView and Model.CurrentCheck.
        /// </summary>
        internal void SetPosition(ADXWordTaskPanePosition value)
        {
            if (taskPanePosition != value)
            {
                taskPanePosition = value;
                ShowView(DetermineView(currentView, Model.CurrentCheck));
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Routes ShowAdditionalTasks through InvokeSafely instead of calling it directly.
        /// </summary>
        private void OnStartClick(object sender, EventArgs e)
        {
            InvokeSafely(ShowAdditionalTasks);
        }

        /// <summary>
        /// Routes PopulateReportList through InvokeSafely in the same way as OnStartClick.
        /// </summary>
        private void OnRestartClick(object sender, EventArgs e)
        {
            InvokeSafely(PopulateReportList);
        }
        #endregion
    }
}
