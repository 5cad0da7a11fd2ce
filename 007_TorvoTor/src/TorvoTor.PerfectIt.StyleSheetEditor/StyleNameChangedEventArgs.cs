using System;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.StyleSheetEditor
{
    /// <summary>
    /// Raised by the style sheet editor when its changes went into another style than the one it
    /// opened on (a custom copy of a read-only style): the new style is the current one.
    /// </summary>
    public sealed class StyleNameChangedEventArgs : EventArgs
    {
        public StyleNameChangedEventArgs(StyleId newStyleId) => NewStyleId = newStyleId ?? StyleId.Empty;

        /// <summary>The style that now holds the user's changes.</summary>
        public StyleId NewStyleId { get; }
    }
}
