using LanguageExt;

namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// An option of a check a style can set (e.g. a kind of compound word), with the preferences
/// the user can choose for it.
/// </summary>
public sealed class CheckOptionType
{
    public CheckOptionType(int key, string value, Lst<CheckPreferenceType> preferences)
    {
        Key = key;
        Value = value ?? string.Empty;
        Preferences = preferences;
    }

    public int Key { get; }

    public string Value { get; }

    public Lst<CheckPreferenceType> Preferences { get; }
}
