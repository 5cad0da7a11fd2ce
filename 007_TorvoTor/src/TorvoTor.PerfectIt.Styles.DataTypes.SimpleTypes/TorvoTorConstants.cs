namespace TorvoTor.PerfectIt.Styles.DataTypes.SimpleTypes
{
    /// <summary>Fixed names of the style library.</summary>
    public static class TorvoTorConstants
    {
        /// <summary>Extensions of the style files of each version.</summary>
        public static class FileExtensions
        {
            /// <summary>Version 4 custom style database (Custom.ini).</summary>
            public const string IniExtension = ".ini";

            /// <summary>Version 3 (and current) style files.</summary>
            public const string PftExtension = ".pft";

            /// <summary>Version 2 style library.</summary>
            public const string PflExtension = ".pfl";
        }

        public static class Styles
        {
            /// <summary>Marks the major release of a style: the name with this after it.</summary>
            public const string MajorReleaseSymbol = "*";
        }
    }
}
