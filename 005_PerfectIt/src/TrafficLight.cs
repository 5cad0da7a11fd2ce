namespace PerfectIt
{
    /// <summary>
    /// The light shown beside an issue: amber for one still to consider, green for one dealt with,
    /// white for a selected or neutral entry.
    /// </summary>
    public enum TrafficLight
    {
        /// <summary>Neutral or selected.</summary>
        White = 0,

        /// <summary>Still to consider.</summary>
        Amber,

        /// <summary>Dealt with.</summary>
        Green,
    }
}
