using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>Find and replace on a range or the selection.</summary>
    public class Find
    {
        private readonly W.Find find;

        internal Find(W.Find find)
        {
            this.find = find;
        }

        /// <summary>The text (or wildcard pattern) to find.</summary>
        public string Text { get => find.Text; set => find.Text = value; }

        /// <summary>Whether case must match.</summary>
        public bool MatchCase { get => find.MatchCase; set => find.MatchCase = value; }

        /// <summary>Whether only whole words match.</summary>
        public bool MatchWholeWord { get => find.MatchWholeWord; set => find.MatchWholeWord = value; }

        /// <summary>Whether Text is a Word wildcard pattern.</summary>
        public bool MatchWildcards { get => find.MatchWildcards; set => find.MatchWildcards = value; }

        /// <summary>Sounds-like matching (not used by this Word).</summary>
        public bool MatchSoundsLike { get => find.MatchSoundsLike; set => find.MatchSoundsLike = value; }

        /// <summary>All-word-forms matching (not used by this Word).</summary>
        public bool MatchAllWordForms { get => find.MatchAllWordForms; set => find.MatchAllWordForms = value; }

        /// <summary>Arabic kashida matching.</summary>
        public bool MatchKashida { get => find.MatchKashida; set => find.MatchKashida = value; }

        /// <summary>Diacritics matching.</summary>
        public bool MatchDiacritics { get => find.MatchDiacritics; set => find.MatchDiacritics = value; }

        /// <summary>Alef hamza matching.</summary>
        public bool MatchAlefHamza { get => find.MatchAlefHamza; set => find.MatchAlefHamza = value; }

        /// <summary>Bidirectional control character matching.</summary>
        public bool MatchControl { get => find.MatchControl; set => find.MatchControl = value; }

        /// <summary>Whether the search runs forward.</summary>
        public bool Forward { get => find.Forward; set => find.Forward = value; }

        /// <summary>Whether formatting is part of the search.</summary>
        public bool Format { get => find.Format; set => find.Format = value; }

        /// <summary>1 finds highlighted text, 0 text without highlight.</summary>
        public int Highlight { get => find.Highlight; set => find.Highlight = value; }

        /// <summary>What happens at the end of the range.</summary>
        public WdFindWrap Wrap { get => (WdFindWrap)(int)find.Wrap; set => find.Wrap = (W.WdFindWrap)(int)value; }

        /// <summary>The font formatting to find.</summary>
        public Font Font => new Font(find.Font);

        /// <summary>The replacement text.</summary>
        public Replacement Replacement => new Replacement(find.Replacement);

        /// <summary>Clears the formatting to find.</summary>
        public void ClearFormatting() => find.ClearFormatting();

        /// <summary>
        /// Runs the find (Word's fifteen optional arguments; left out or Type.Missing takes the property).
        /// On success the range or selection covers the found text.
        /// </summary>
        public bool Execute(object FindText = null, object MatchCase = null, object MatchWholeWord = null, object MatchWildcards = null,
            object MatchSoundsLike = null, object MatchAllWordForms = null, object Forward = null, object Wrap = null, object Format = null,
            object ReplaceWith = null, object Replace = null, object MatchKashida = null, object MatchDiacritics = null,
            object MatchAlefHamza = null, object MatchControl = null) =>
            find.Execute(FindText, MatchCase, MatchWholeWord, MatchWildcards, MatchSoundsLike, MatchAllWordForms, Forward,
                Wrap is Enum ? (object)Convert.ToInt32(Wrap) : Wrap, Format, ReplaceWith,
                Replace is Enum ? (object)Convert.ToInt32(Replace) : Replace, MatchKashida, MatchDiacritics, MatchAlefHamza, MatchControl);
    }
}
