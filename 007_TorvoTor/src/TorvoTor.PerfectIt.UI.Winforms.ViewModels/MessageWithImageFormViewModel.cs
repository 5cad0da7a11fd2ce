using System.Drawing;
using LanguageExt;

namespace TorvoTor.PerfectIt.UI.Winforms.ViewModels
{
    /// <summary>
    /// A message with an image (such as a style's picture): title, image, message, explanation,
    /// and the texts of its OK and Cancel buttons.
    /// </summary>
    public sealed class MessageWithImageFormViewModel
    {
        private MessageWithImageFormViewModel(string title, Option<Bitmap> image, string message, string explanation, string okText, string cancelText)
        {
            Title = title ?? string.Empty;
            Image = image;
            Message = message ?? string.Empty;
            Explanation = explanation ?? string.Empty;
            OkText = okText ?? "OK";
            CancelText = cancelText ?? "Cancel";
        }

        public string Title { get; }
        public Option<Bitmap> Image { get; }
        public string Message { get; }
        public string Explanation { get; }
        public string OkText { get; }
        public string CancelText { get; }

        public static MessageWithImageFormViewModel New(string title, Option<Bitmap> image, string message, string explanation, string okText, string cancelText) =>
            new MessageWithImageFormViewModel(title, image, message, explanation, okText, cancelText);
    }
}
