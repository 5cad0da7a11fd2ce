// Stand-in for Microsoft.Office.Interop.Word.Options: Word's application-wide settings the add-in sets.
namespace Microsoft.Office.Interop.Word
{
    /// <summary>Word's application-wide settings.</summary>
    public class Options
    {
        /// <summary>Whether Word lays out pages in the background.</summary>
        public bool Pagination { get; set; } = true;
    }
}
