using System;
using System.Globalization;

namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// The number of a check preference. A style stores the preference chosen for an option as this
/// number's text, so the key converts to that text.
/// </summary>
public sealed class CheckPreferenceTypeKey : IEquatable<CheckPreferenceTypeKey>
{
    private CheckPreferenceTypeKey(int value) => Value = value;

    public int Value { get; }

    public static CheckPreferenceTypeKey New(int value) => new CheckPreferenceTypeKey(value);

    /// <summary>The text a style stores for the preference.</summary>
    public static implicit operator string(CheckPreferenceTypeKey key) => key?.ToString();

    public bool Equals(CheckPreferenceTypeKey other) => other is not null && other.Value == Value;

    public override bool Equals(object obj) => Equals(obj as CheckPreferenceTypeKey);

    public override int GetHashCode() => Value;

    public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
}
