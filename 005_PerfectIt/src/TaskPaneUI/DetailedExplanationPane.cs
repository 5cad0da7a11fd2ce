using System;
using System.Drawing;
using System.Windows.Forms;
using TorvoTor.PerfectIt.UI.Winforms.Helpers;
using TorvoTor.PerfectIt.UI.Winforms.ViewModels;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The "see more" explanation of a check: its text, a link for each web address in it and a
    /// link that closes the explanation. Following a link raises <see cref="BrowserNavigating"/>
    /// with its address (the exit address for the close link), as a browser would before
    /// navigating.
    /// </summary>
    public class DetailedExplanationPane : UserControl
    {
        private readonly System.Windows.Forms.Label _title;
        private readonly System.Windows.Forms.LinkLabel _text;
        private readonly System.Windows.Forms.LinkLabel _close;

        /// <summary>Raised before a link of the explanation is followed.</summary>
        public event WebBrowserNavigatingEventHandler BrowserNavigating;

        public DetailedExplanationPane()
        {
            _title = new System.Windows.Forms.Label { Name = "title", Dock = DockStyle.Top, Height = 22, Font = new Font(Font, FontStyle.Bold) };
            _text = new System.Windows.Forms.LinkLabel { Name = "text", Dock = DockStyle.Fill };
            _close = new System.Windows.Forms.LinkLabel { Name = "close", Dock = DockStyle.Bottom, Height = 20, Text = "Close" };
            _text.LinkClicked += (s, e) => Navigate(new Uri((string)e.Link.LinkData));
            _close.LinkClicked += (s, e) => Navigate(StyleDetailedExplanationHelpers.ExitUri);
            Controls.Add(_text);
            Controls.Add(_close);
            Controls.Add(_title);
            Name = "DetailedExplanationPane";
            Size = new Size(300, 160);
        }

        /// <summary>Shows the explanation; its web addresses become links.</summary>
        internal void Show(DetailedExplanationViewModel explanation)
        {
            _title.Text = explanation?.Title ?? string.Empty;
            _text.Text = explanation?.Text ?? string.Empty;
            _text.Links.Clear();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(_text.Text, @"https?://\S+"))
                _text.Links.Add(m.Index, m.Length, m.Value);
        }

        private void Navigate(Uri uri)
        {
            var args = new WebBrowserNavigatingEventArgs(uri, string.Empty);
            BrowserNavigating?.Invoke(this, args);
        }
    }
}
