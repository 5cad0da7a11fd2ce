namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// One preference of a check option (e.g. "Hyphenate", "Always", "Off"), with its number.
/// </summary>
public sealed class CheckPreferenceType
{
    public CheckPreferenceType(int key, string value)
    {
        Key = key;
        Value = (CheckPreferenceTypeKey.New(key), value ?? string.Empty);
    }

    public int Key { get; }

    /// <summary>The preference's number (as a style stores it) and its text.</summary>
    public (CheckPreferenceTypeKey Key, string Value) Value { get; }
}
