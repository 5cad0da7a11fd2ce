namespace TorvoTor.PerfectIt.Resources.Strings.UI.Forms
{
    /// <summary>Texts the status and progress displays show while the style library is upgraded or updated.</summary>
    public static class StatusControlResources
    {
        public static string StyleUpgrade_Status_Upgrading => "Upgrading styles...";

        public static string StyleUpgrade_Status_Updating => "Updating styles...";

        /// <summary>Follows the application's name.</summary>
        public static string StyleUpgrade_Status_Upgrading_Part_Two => " is upgrading your styles from an earlier version. This may take a few minutes.";

        /// <summary>Follows the application's name.</summary>
        public static string StyleUpgrade_Status_Updating_Part_Two => " is updating its styles. This may take a few minutes.";
    }
}
