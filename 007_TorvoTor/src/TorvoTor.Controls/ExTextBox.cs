using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTor.Controls
{
    /// <summary>
    /// A text box inside a padded frame with its own border colour; the border turns red while
    /// <see cref="ErrorBorder"/> is set (a field the user must fill or correct).
    /// </summary>
    public class ExTextBox : UserControl
    {
        private readonly TextBox _textBox;
        private Color _borderColor = Color.DarkGray;
        private bool _errorBorder;

        public ExTextBox()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            _textBox = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };
            _textBox.TextChanged += (s, e) => OnTextChanged(e);
            Controls.Add(_textBox);
            Padding = new Padding(5);
            BackColor = SystemColors.Window;
        }

        public override string Text
        {
            get => _textBox.Text;
            set => _textBox.Text = value;
        }

        public override Color BackColor
        {
            get => base.BackColor;
            set
            {
                base.BackColor = value;
                if (_textBox != null)
                    _textBox.BackColor = value;
            }
        }

        /// <summary>The frame's colour when not in error.</summary>
        public Color BorderColor
        {
            get => _borderColor;
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        /// <summary>When set, the frame is drawn red.</summary>
        public bool ErrorBorder
        {
            get => _errorBorder;
            set
            {
                _errorBorder = value;
                Invalidate();
            }
        }

        /// <summary>Whether the text may span several lines.</summary>
        public bool MultiLine
        {
            get => _textBox.Multiline;
            set => _textBox.Multiline = value;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _textBox.Focus();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(_errorBorder ? Color.Red : _borderColor))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }
}
