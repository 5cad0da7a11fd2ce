using System;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.StyleSheetEditor
{
    /// <summary>
    /// Raised by <see cref="ManageStyles"/> when the current style changes: chosen by the user,
    /// renamed, or replaced after the current style was deleted.
    /// </summary>
    public sealed class CurrentStyleChangedEventArgs : EventArgs
    {
        public CurrentStyleChangedEventArgs(StyleId currentStyle) => CurrentStyle = currentStyle ?? StyleId.Empty;

        /// <summary>The style that is now the current one.</summary>
        public StyleId CurrentStyle { get; }
    }
}
