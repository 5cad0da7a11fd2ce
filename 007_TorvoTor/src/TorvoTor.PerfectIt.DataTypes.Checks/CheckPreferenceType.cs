namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// One preference of a check option (e.g. "Hyphenate", "Always", "Off"), with its number.
/// </summary>
public sealed class CheckPreferenceType
{
    public CheckPreferenceType(int key, string value)
    {
        Key = key;
        Value = CheckText.New(value);
    }

    public int Key { get; }

    public CheckText Value { get; }
}
