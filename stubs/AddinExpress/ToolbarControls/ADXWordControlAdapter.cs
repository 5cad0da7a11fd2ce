// Stand-in for Add-in Express's AddinExpress.ToolbarControls.ADXWordControlAdapter (hosts .NET controls on
// Word command bars; Add-in Express is not served here). The add-in only declares a field of this type.
using System.ComponentModel;

namespace AddinExpress.ToolbarControls
{
    public class ADXWordControlAdapter : Component
    {
    }
}
