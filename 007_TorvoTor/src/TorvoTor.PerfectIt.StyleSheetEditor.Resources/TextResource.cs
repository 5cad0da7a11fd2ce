namespace TorvoTor.PerfectIt.StyleSheetEditor.Resources
{
    /// <summary>
    /// Texts the style windows and the task pane show about style changes. Texts with a "{0}"
    /// take the style name through <see cref="TextResourceExtensions.Format"/>.
    /// </summary>
    public static class TextResource
    {
        public static string ChecksToIncludeHasChangedWarning =>
            "The checks to include have changed. The change takes effect the next time you start checking.";

        public static string CustomStyleCreatedText =>
            "Your change was saved in a new custom style, '{0}', which is now the current style.";

        public static string NewCustomStyleTitle => "New custom style";

        public static string ExistingCustomStyleText =>
            "Your change was saved in your custom style '{0}', which is now the current style.";

        public static string ExistingCustomStyleTitle => "Custom style";
    }
}
