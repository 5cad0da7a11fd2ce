/// <summary>
/// Wildcard patterns built from the style's quote settings: the opening and closing marks, and the
/// single guillemets.
/// </summary>
public struct QuoteMarkSet
{
    public string OpeningPattern { get; set; }

    public string ClosingPattern { get; set; }

    public string OpeningGuillemet { get; set; }

    public string ClosingGuillemet { get; set; }
}
