namespace PerfectIt.DataTypes
{
    /// <summary>
    /// What the fix button of an issue does.
    /// </summary>
    public enum FixButtonAction
    {
        /// <summary>Fix the selected issue.</summary>
        Fix,

        /// <summary>Undo the fix of the selected issue.</summary>
        Undo,

        /// <summary>Fix every issue of the group.</summary>
        FixAll,
    }
}
