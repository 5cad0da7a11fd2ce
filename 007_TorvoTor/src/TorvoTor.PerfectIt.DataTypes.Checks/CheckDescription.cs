namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// What a check finds, in the singular ("inconsistency") and the plural ("inconsistencies").
/// </summary>
public sealed class CheckDescription
{
    private CheckDescription(string singular, string plural)
    {
        Singular = singular ?? string.Empty;
        Plural = plural ?? string.Empty;
    }

    public string Singular { get; }

    public string Plural { get; }

    public static CheckDescription New(string singular, string plural) => new CheckDescription(singular, plural);

    public override string ToString() => Plural;
}
