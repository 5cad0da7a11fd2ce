using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The selection in the active document.</summary>
    public class Selection
    {
        private readonly W.Selection selection;

        internal Selection(W.Selection selection)
        {
            this.selection = selection;
        }

        /// <summary>The selection's find; a hit moves the selection.</summary>
        public Find Find => new Find(selection.Find);

        /// <summary>The start position.</summary>
        public int Start
        {
            get => selection.Start;
            set => selection.Start = value;
        }

        /// <summary>The end position.</summary>
        public int End
        {
            get => selection.End;
            set => selection.End = value;
        }

        /// <summary>The selected text.</summary>
        public string Text
        {
            get => selection.Text;
            set => selection.Text = value;
        }

        /// <summary>The story the selection lies in.</summary>
        public WdStoryType StoryType => (WdStoryType)(int)selection.StoryType;

        /// <summary>Sets both ends.</summary>
        public void SetRange(int start, int end) => selection.SetRange(start, end);

        /// <summary>Moves the end by count units.</summary>
        public int MoveEnd(WdUnits unit = WdUnits.wdCharacter, int count = 1) => selection.MoveEnd((W.WdUnits)(int)unit, count);

        /// <summary>Moves the start by count units.</summary>
        public int MoveStart(WdUnits unit = WdUnits.wdCharacter, int count = 1) => selection.MoveStart((W.WdUnits)(int)unit, count);

        /// <summary>Moves the end on while the next character is one of the given ones.</summary>
        public int MoveEndWhile(string characters) => selection.MoveEndWhile(characters);

        /// <summary>Moves to the start of the line (or story).</summary>
        public int HomeKey(WdUnits unit = WdUnits.wdLine) => selection.HomeKey((W.WdUnits)(int)unit);
    }
}
