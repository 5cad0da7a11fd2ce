using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>Word's application-wide settings.</summary>
    public class Options
    {
        private readonly W.Options options;

        internal Options(W.Options options)
        {
            this.options = options;
        }

        /// <summary>Whether Word lays out pages in the background.</summary>
        public bool Pagination
        {
            get => options.Pagination;
            set => options.Pagination = value;
        }
    }
}
