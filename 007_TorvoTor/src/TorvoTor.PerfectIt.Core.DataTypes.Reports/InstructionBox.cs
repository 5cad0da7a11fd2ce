using System.Drawing;
using System.Windows.Forms;

namespace TorvoTor.PerfectIt.Core.DataTypes.Reports;

/// <summary>
/// A question with an instruction line and Yes / No / Cancel buttons.
/// </summary>
public class InstructionBox : Form
{
    /// <summary>The answers, numbered as the dialog results they come from.</summary>
    public enum dlgResult
    {
        Abort = (int)DialogResult.Abort,
        Yes = (int)DialogResult.Yes,
        No = (int)DialogResult.No,
    }

    public InstructionBox(string content, string instruction, string title, Icon icon)
    {
        Text = title;
        if (icon != null) Icon = icon;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = false;
        MaximizeBox = false;
        ClientSize = new Size(380, 150);
        var heading = new Label { Text = instruction, Font = new Font(Font, FontStyle.Bold), Location = new Point(12, 12), AutoSize = true };
        var body = new Label { Text = content, Location = new Point(12, 40), Size = new Size(356, 50) };
        var yes = new Button { Text = "&Yes", DialogResult = DialogResult.Yes, Location = new Point(122, 110) };
        var no = new Button { Text = "&No", DialogResult = DialogResult.No, Location = new Point(204, 110) };
        // Cancel answers Abort: the caller stops the job.
        var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Abort, Location = new Point(286, 110) };
        Controls.AddRange(new Control[] { heading, body, yes, no, cancel });
        AcceptButton = yes;
        CancelButton = cancel;
    }
}
