namespace TorvoTor.PerfectIt.Core.DataTypes.Wrappers;

/// <summary>
/// Which list of places of an issue a fix result belongs to.
/// </summary>
public enum LocationTypes
{
    /// <summary>Places of the main text found.</summary>
    Main,

    /// <summary>Places of the other (reverse) form.</summary>
    Reverse,

    /// <summary>Extra places of the main text.</summary>
    ExtraMain,

    /// <summary>Extra places of the other form.</summary>
    ExtraReverse,
}
