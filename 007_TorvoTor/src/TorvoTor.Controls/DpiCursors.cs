using System.Windows.Forms;

namespace TorvoTor.Controls
{
    /// <summary>
    /// Cursors of the themed controls at a given DPI.
    /// </summary>
    public class DpiCursors
    {
        private readonly Cursor _cursor;

        private DpiCursors(Cursor cursor)
        {
            _cursor = cursor;
        }

        /// <summary>The hand cursor shown over links.</summary>
        public static DpiCursors Hand { get; } = new DpiCursors(Cursors.Hand);

        /// <summary>
        /// The cursor for the DPI given; the system cursors scale themselves, so one serves all.
        /// </summary>
        public Cursor GetCursor(int dpi) => _cursor;
    }
}
