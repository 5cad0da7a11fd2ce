namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// A text of a check (its name or the name shown to users), read through <see cref="Value"/>.
/// </summary>
public sealed class CheckText
{
    private CheckText(string value) => Value = value ?? string.Empty;

    public string Value { get; }

    public static CheckText New(string value) => new CheckText(value);

    public override string ToString() => Value;
}
