using TorvoTor.DataTypes;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Presenters
{
    /// <summary>The failures the style presenters give.</summary>
    public static class StylesFailure
    {
        public static Failure StyleDoesNotExist => Failure.New("The style does not exist.", FailureType.UserError);
    }
}
