using LanguageExt;

namespace TorvoTor.PerfectIt.DataTypes
{
    /// <summary>
    /// A text shown to the user (a name or a description).
    /// </summary>
    public class DisplayText : NewType<DisplayText, string>
    {
        public DisplayText(string value)
            : base(value)
        {
        }
    }
}
