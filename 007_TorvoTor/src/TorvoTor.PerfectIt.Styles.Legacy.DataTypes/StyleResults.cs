namespace TorvoTor.PerfectIt.Styles.Legacy.DataTypes
{
    /// <summary>
    /// A style's rules for one check in the table form the checks read: <see cref="Settings"/>
    /// has one row per option, custom option or fine tuning (key, value, instructions), and
    /// <see cref="FindReplace"/> one row per style choice (find, replace, instructions, match
    /// case "1"/"0", never find "1"/"0").
    /// </summary>
    public class StyleResults
    {
        /// <summary>Number of columns of <see cref="Settings"/>.</summary>
        public const int SettingsColumns = 3;

        /// <summary>Number of columns of <see cref="FindReplace"/>.</summary>
        public const int FindReplaceColumns = 5;

        /// <summary>The style's name.</summary>
        public string Name { get; set; }

        public string[,] Settings { get; set; } = new string[0, SettingsColumns];

        public string[,] FindReplace { get; set; } = new string[0, FindReplaceColumns];

        public TextSectionPreferences TextSectionPreferences { get; set; } = new TextSectionPreferences();

        /// <summary>True when the style has terms of its own (choices) for the check.</summary>
        public bool BespokeExists { get; set; }

        /// <summary>Instructions the style gives for the check as a whole.</summary>
        public string Instructions { get; set; } = string.Empty;
    }
}
