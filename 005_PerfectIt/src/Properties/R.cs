namespace PerfectIt
{
    /// <summary>
    /// The task pane's own texts, by the part of the pane that shows them.
    /// </summary>
    public static class R
    {
        public static class CommonStrings
        {
            public static string Ellipses => "…";

            public static string None => "None";

            public static string WordAutomationChecks => "Word automation checks";
        }

        public static class FormTaskPane
        {
            public static string DefaultRuleGroup => "Rule";

            public static string ShowNoActionMessageInContainerSecondaryFix => "No action needed";
        }
    }
}
