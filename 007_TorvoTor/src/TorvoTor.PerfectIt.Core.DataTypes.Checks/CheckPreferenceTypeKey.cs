using System;

namespace TorvoTor.PerfectIt.Core.DataTypes.Checks;

/// <summary>
/// The number of a preference of a check option, as styles store it.
/// </summary>
public sealed class CheckPreferenceTypeKey : IEquatable<CheckPreferenceTypeKey>
{
    private CheckPreferenceTypeKey(int value) => Value = value;

    public int Value { get; }

    public static CheckPreferenceTypeKey New(int value) => new CheckPreferenceTypeKey(value);

    public bool Equals(CheckPreferenceTypeKey other) => other is not null && other.Value == Value;

    public override bool Equals(object obj) => obj is CheckPreferenceTypeKey other && Equals(other);

    public override int GetHashCode() => Value;

    public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
}
