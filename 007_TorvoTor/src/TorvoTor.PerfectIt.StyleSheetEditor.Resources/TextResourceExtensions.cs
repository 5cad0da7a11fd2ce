using System.Globalization;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Resources
{
    /// <summary>Fills the style name into a <see cref="TextResource"/> text.</summary>
    public static class TextResourceExtensions
    {
        public static string Format(this string text, string styleName) =>
            string.Format(CultureInfo.CurrentCulture, text ?? string.Empty, styleName);
    }
}
