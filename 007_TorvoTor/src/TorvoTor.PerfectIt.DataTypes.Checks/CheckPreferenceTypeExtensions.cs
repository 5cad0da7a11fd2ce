using System;
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.Core.DataTypes.Checks;

namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// Looking up preferences and options by their text or number.
/// </summary>
public static class CheckPreferenceTypeExtensions
{
    /// <summary>The preference whose text is <paramref name="value"/> (case ignored), else the first one.</summary>
    public static CheckPreferenceType FromValue(this Lst<CheckPreferenceType> preferences, string value) =>
        preferences.Find(p => string.Equals(p.Value.Value, value?.Trim(), StringComparison.OrdinalIgnoreCase))
            .IfNone(() => preferences.Count > 0 ? preferences[0] : new CheckPreferenceType(0, string.Empty));

    /// <summary>The preference with number <paramref name="key"/>, else the first one.</summary>
    public static CheckPreferenceType FromKey(this Lst<CheckPreferenceType> preferences, CheckPreferenceTypeKey key) =>
        preferences.Find(p => p.Value.Key.Equals(key))
            .IfNone(() => preferences.Count > 0 ? preferences[0] : new CheckPreferenceType(0, string.Empty));

    /// <summary>The preference whose number is written in <paramref name="key"/> (a style's stored value), else the first one.</summary>
    public static CheckPreferenceType FromKey(this Lst<CheckPreferenceType> preferences, string key) =>
        int.TryParse(key, out var n) ? preferences.FromKey(CheckPreferenceTypeKey.New(n)) : preferences.FromValue(key);

    /// <summary>The option whose name is <paramref name="value"/> (case ignored), else an option of that name with no preferences.</summary>
    public static CheckOptionType FromValue(this Lst<CheckOptionType> options, string value) =>
        options.Find(o => string.Equals(o.Value, value, StringComparison.OrdinalIgnoreCase))
            .IfNone(() => new CheckOptionType(-1, value, default));
}
