namespace PerfectIt.DataTypes
{
    /// <summary>
    /// The screen the task pane shows.
    /// </summary>
    public enum CurrentViews
    {
        /// <summary>No screen chosen yet.</summary>
        Unknown = 0,

        /// <summary>The loading screen.</summary>
        Loading,

        /// <summary>The start screen.</summary>
        Start,

        /// <summary>The list of additional tasks.</summary>
        Tasks,

        /// <summary>The list of reports.</summary>
        Reports,

        /// <summary>The issues of the current check.</summary>
        TestInfo,
    }
}
