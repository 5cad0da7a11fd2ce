namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// An abbreviation defined in the text ("gross domestic product (GDP)"): the abbreviation, the
/// words it stands for, and where the definition stands.
/// </summary>
public sealed class AbbreviationDefinition
{
    public string Abbreviation { get; set; }
    public string Definition { get; set; }
    public int Paragraph { get; set; }

    /// <summary>The place of the definition in document order (paragraph, then character).</summary>
    public (int Paragraph, int Index) Position { get; set; }

    /// <summary>Where the abbreviation inside the brackets starts in its paragraph.</summary>
    public int AbbreviationIndex { get; set; }
}
