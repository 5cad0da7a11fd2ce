namespace WinFormsAddins.Resources
{
    /// <summary>
    /// The add-in's own images. No art ships with the code, so each is a blank placeholder of its size.
    /// </summary>
    public static class AddinResources
    {
        /// <summary>The 64-pixel logo the About box shows.</summary>
        public static ScaledImage white64 { get; } = new ScaledImage(64);
    }
}
