namespace PerfectIt
{
    /// <summary>
    /// How the add-in brings up the task pane of a document when Word switches documents.
    /// </summary>
    public enum Scenario
    {
        /// <summary>Show the related pane and hide the others.</summary>
        ShowRelatedTaskPane,

        /// <summary>Leave the panes shown and activate the related one.</summary>
        ActivateRelatedTaskPane,
    }
}
