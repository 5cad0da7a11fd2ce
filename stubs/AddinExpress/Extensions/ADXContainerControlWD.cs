// Stand-in for Add-in Express's AddinExpress.Extensions.ADXContainerControlWD (the control that holds a Word
// task pane in its region; Add-in Express is not served here). A pane may name a subclass of it with
// GetContainerControlType; the stand-in host makes one per pane and puts the pane in it.
using System.Windows.Forms;

namespace AddinExpress.Extensions
{
    public class ADXContainerControlWD : UserControl
    {
    }
}
