namespace TorvoTor.PerfectIt.UI.Winforms.ViewModels
{
    /// <summary>
    /// The "see more" explanation of a check: a title and the text of the explanation.
    /// </summary>
    public sealed class DetailedExplanationViewModel
    {
        public DetailedExplanationViewModel(string title, string text)
        {
            Title = title ?? string.Empty;
            Text = text ?? string.Empty;
        }

        public string Title { get; }

        public string Text { get; }

        public static DetailedExplanationViewModel New(string title, string text) => new DetailedExplanationViewModel(title, text);
    }
}
