/*
 * Event data carrying a selected row index and its error item. They are read and written through
 * get and set method pairs rather than properties, and they stay zero and null until set.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TorvoTor.DataTypes;
using PerfectIt;

internal sealed class ErrorSelectedEventArgs : EventArgs
{
    /// <summary>
    /// Hidden from the debugger's variable view, so inspect it through GetIndex.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int row;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ErrorItem existingError;

    public ErrorSelectedEventArgs()
        : base()
    {
    }

    public int GetIndex()
    {
        return this.row;
    }

    public void SetIndex(int value)
    {
        this.row = value;
    }

    public ErrorItem GetErrorItem()
    {
        return this.existingError;
    }

    public void SetErrorItem(ErrorItem value)
    {
        this.existingError = value;
    }
}
