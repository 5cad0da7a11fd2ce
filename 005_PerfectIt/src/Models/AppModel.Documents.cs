using PerfectIt.Configuration;
using TorvoTor.PerfectIt.Interop.Word;

namespace PerfectIt.Models
{
    public partial class AppModel
    {
        /// <summary>The document the summary of errors is made for: the one being checked, else Word's active document.</summary>
        public Document docFinal => docTesting ?? new Application((Microsoft.Office.Interop.Word.Application)AddinModule.CurrentInstance.WordApp).ActiveDocument;

        /// <summary>Whether the document has been saved as a file.</summary>
        public bool wdFile => !string.IsNullOrEmpty(docFinal?.Path);

        public SettingsStore settingsStore { get; } = new SettingsStore();

        /// <summary>
        /// The kind of the current style: MyStyle, a built-in house style, or a custom style.
        /// </summary>
        public object StyleSheetMode =>
            CurrentStyle == SingletonServices.DefaultMyStyle
                ? new Legacy.MyStyle()
                : SingletonServices.StyleService.GetStyle(CurrentStyle)
                    .Map(style => style.IsBuiltIn ? (object)new Legacy.CorporateStyle() : new Legacy.Custom())
                    .IfNone(() => new Legacy.Custom());
    }
}
