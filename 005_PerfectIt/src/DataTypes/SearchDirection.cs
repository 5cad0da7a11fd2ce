namespace PerfectIt.DataTypes
{
    /// <summary>
    /// The direction to search in the document.
    /// </summary>
    public enum SearchDirection
    {
        /// <summary>Towards the end of the document.</summary>
        Forward,

        /// <summary>Towards the start of the document.</summary>
        Backward,
    }
}
