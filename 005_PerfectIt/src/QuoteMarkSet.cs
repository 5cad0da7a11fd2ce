/// <summary>
/// Wildcard patterns built from the style's quote settings: search and search2 find opening and
/// closing marks, search3 and search4 single guillemets.
/// </summary>
public struct QuoteMarkSet
{
    public string search { get; set; }

    public string search2 { get; set; }

    public string search3 { get; set; }

    public string search4 { get; set; }
}
