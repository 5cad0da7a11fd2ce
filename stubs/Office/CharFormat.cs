// Stand-in for Word's character and paragraph formatting (part of Microsoft.Office.Interop.Word, not served here).
// Each character of the in-memory document carries one of these; a paragraph's style name sits on its characters too.
namespace Microsoft.Office.Interop.Word
{
    /// <summary>The formatting of one character: an immutable value, copied when a range changes it.</summary>
    internal sealed class CharFormat
    {
        public static readonly CharFormat Default = new CharFormat();

        public bool Bold, Italic, Underline, Superscript, Subscript, AllCaps, SmallCaps, Hidden, StrikeThrough, DoubleStrikeThrough, NoProofing;
        public string Name = "Calibri";
        public float Size = 11;
        public int ColorIndex;
        public int Highlight;
        public string Style = "Normal";
        /// <summary>The paragraph's left indent in points.</summary>
        public float LeftIndent;
        /// <summary>The paragraph's list number was made text (ConvertNumbersToText): it is no longer a list paragraph.</summary>
        public bool NumberAsText;
        public bool Inserted, Deleted;
        public string Author;

        public CharFormat With(System.Action<CharFormat> change)
        {
            var copy = (CharFormat)MemberwiseClone();
            change(copy);
            return copy;
        }
    }
}
