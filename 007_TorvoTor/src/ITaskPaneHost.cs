/// <summary>
/// A task pane that belongs to one document; the add-in module finds the pane of a document
/// through it.
/// </summary>
public interface ITaskPaneHost
{
    /// <summary>
    /// Gets the name of the document the pane works on.
    /// </summary>
    /// <returns>the document name</returns>
    string DocName();
}
