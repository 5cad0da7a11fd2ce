using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The character formatting of a range (or the formatting a find looks for).</summary>
    public class Font
    {
        private readonly W.Font font;

        internal Font(W.Font font)
        {
            this.font = font;
        }

        /// <summary>Bold: -1 on, 0 off, 9999999 mixed.</summary>
        public int Bold { get => font.Bold; set => font.Bold = value; }

        /// <summary>Italic: -1 on, 0 off, 9999999 mixed.</summary>
        public int Italic { get => font.Italic; set => font.Italic = value; }

        /// <summary>Superscript: -1 on, 0 off, 9999999 mixed.</summary>
        public int Superscript { get => font.Superscript; set => font.Superscript = value; }

        /// <summary>Subscript: -1 on, 0 off, 9999999 mixed.</summary>
        public int Subscript { get => font.Subscript; set => font.Subscript = value; }

        /// <summary>AllCaps: -1 on, 0 off, 9999999 mixed.</summary>
        public int AllCaps { get => font.AllCaps; set => font.AllCaps = value; }

        /// <summary>SmallCaps: -1 on, 0 off, 9999999 mixed.</summary>
        public int SmallCaps { get => font.SmallCaps; set => font.SmallCaps = value; }

        /// <summary>Hidden: -1 on, 0 off, 9999999 mixed.</summary>
        public int Hidden { get => font.Hidden; set => font.Hidden = value; }

        /// <summary>StrikeThrough: -1 on, 0 off, 9999999 mixed.</summary>
        public int StrikeThrough { get => font.StrikeThrough; set => font.StrikeThrough = value; }

        /// <summary>DoubleStrikeThrough: -1 on, 0 off, 9999999 mixed.</summary>
        public int DoubleStrikeThrough { get => font.DoubleStrikeThrough; set => font.DoubleStrikeThrough = value; }

        /// <summary>The underline.</summary>
        public WdUnderline Underline { get => (WdUnderline)(int)font.Underline; set => font.Underline = (W.WdUnderline)(int)value; }

        /// <summary>The font colour.</summary>
        public WdColorIndex ColorIndex { get => (WdColorIndex)(int)font.ColorIndex; set => font.ColorIndex = (W.WdColorIndex)(int)value; }

        /// <summary>The font name (empty when mixed).</summary>
        public string Name { get => font.Name; set => font.Name = value; }

        /// <summary>The size in points.</summary>
        public float Size { get => font.Size; set => font.Size = value; }
    }
}
