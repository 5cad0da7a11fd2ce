namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The two modes the indicators show: keyboard navigation on the left indicator, "changes
    /// only" on the right one. The pane is shown while either is on.
    /// </summary>
    public partial class IndicatorsPane
    {
        internal void SetKeyboardMode(bool value) => SetLeftVisible(value);

        internal void SetChangesOnly(bool value) => SetRightVisible(value);
    }
}
