namespace TorvoTor.Controls.Utilities
{
    /// <summary>
    /// The application's own images at any DPI (blank placeholders: the art is not shipped).
    /// </summary>
    public static class ImageProviders
    {
        /// <summary>The image on the add-in's buttons and About box (32 px at 96 dpi).</summary>
        public static DpiImageSet ButtonImages { get; } = new DpiImageSet(32, size => ImageResources.Blank(size));

        /// <summary>A provider of the toolbar image (16 px at 96 dpi).</summary>
        public static DpiImageSet CreateToolbarProvider() => new DpiImageSet(16, size => ImageResources.Blank(size));
    }
}
