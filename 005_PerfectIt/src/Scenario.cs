namespace PerfectIt
{
    /// <summary>
    /// How the module brings up a document's task pane when Word is about to show one: show the
    /// pane that belongs to the document, or only activate it.
    /// </summary>
    public enum Scenario
    {
        ShowRelatedTaskPane,
        ActivateRelatedTaskPane
    }
}
