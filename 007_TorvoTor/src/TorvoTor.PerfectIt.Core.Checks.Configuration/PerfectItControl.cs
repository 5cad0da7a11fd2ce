using System.Windows.Forms;

namespace TorvoTor.PerfectIt.Core.Checks.Configuration;

/// <summary>
/// The pane's home tab as the list of all issues uses it: its button that opens the issues
/// the user marked by hand.
/// </summary>
public class PerfectItControl : UserControl
{
    public PerfectItControl()
    {
        HomeTabMain = new HomeTab();
        Controls.Add(HomeTabMain);
    }

    public HomeTab HomeTabMain { get; }

    /// <summary>The home tab.</summary>
    public class HomeTab : UserControl
    {
        public HomeTab()
        {
            btnManualIssues = new Button { Text = "Go to…", Visible = false };
            Controls.Add(btnManualIssues);
        }

        public Button btnManualIssues { get; }
    }
}
