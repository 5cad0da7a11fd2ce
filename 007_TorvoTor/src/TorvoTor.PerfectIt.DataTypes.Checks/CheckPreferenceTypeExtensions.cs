using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>Finds a preference of a check option by its text or by its number.</summary>
public static class CheckPreferenceTypeExtensions
{
    /// <summary>
    /// The preference whose text is <paramref name="value"/>, ignoring case and surrounding spaces.
    /// Throws <see cref="InvalidOperationException"/> when the option has no such preference.
    /// </summary>
    public static CheckPreferenceType FromValue(this IEnumerable<CheckPreferenceType> preferences, string value) =>
        preferences.First(p => string.Equals(p.Value.Value.Trim(), (value ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The preference with the number <paramref name="key"/>. Throws
    /// <see cref="InvalidOperationException"/> when the option has no such preference.
    /// </summary>
    public static CheckPreferenceType FromKey(this IEnumerable<CheckPreferenceType> preferences, CheckPreferenceTypeKey key) =>
        preferences.First(p => p.Value.Key.Equals(key));

    /// <summary>The preference whose number a style stores as <paramref name="key"/>.</summary>
    public static CheckPreferenceType FromKey(this IEnumerable<CheckPreferenceType> preferences, string key) =>
        preferences.FromKey(CheckPreferenceTypeKey.New(int.Parse(key, NumberStyles.Integer, CultureInfo.InvariantCulture)));
}
