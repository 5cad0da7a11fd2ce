namespace TorvoTor.PerfectIt.Checks;

/// <summary>
/// Texts of the style list while styles are upgraded or applied.
/// </summary>
public static class StyleListTexts
{
    public static string CheckingForUpdates => "Checking for updates…";
    public static string ThePerfectItStyleSheetToolIsCurrentlyUpgradingYourStyleSheet => "The style sheet tool is currently upgrading your style sheet…";
    public static string ThePreviousStyleSelectedIs => "The previous style selected in";
    public static string wasntAbleToBeApplied => "wasn't able to be applied.";
}
