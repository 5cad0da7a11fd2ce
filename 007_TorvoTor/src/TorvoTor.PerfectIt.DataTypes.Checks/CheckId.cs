using System;

namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// The number that identifies a check. It is stored as text (user preferences keep the ids as
/// strings) and compares and converts as the number it holds.
/// </summary>
public sealed class CheckId : IEquatable<CheckId>, IComparable<CheckId>
{
    private CheckId(string value) => Value = value ?? string.Empty;

    /// <summary>The id as text, e.g. "12".</summary>
    public string Value { get; }

    /// <summary>The last id of the ordinary document checks.</summary>
    public static CheckId MIS => New(56);

    /// <summary>The id of the table of abbreviations built from the abbreviation checks.</summary>
    public static CheckId GenerateAbbrevTable => New(64);

    public static CheckId New(int value) => new CheckId(value.ToString());

    public static CheckId New(string value) => new CheckId(value?.Trim());

    /// <summary>The id as a number; text that is not a number counts as 0.</summary>
    public int ToInt() => int.TryParse(Value, out var n) ? n : 0;

    public static implicit operator int(CheckId id) => id?.ToInt() ?? 0;

    public static explicit operator CheckId(string value) => New(value);

    public static explicit operator CheckId(int value) => New(value);

    public static explicit operator WdsCheckTypes(CheckId id) => (WdsCheckTypes)(id?.ToInt() ?? 0);

    public static bool operator ==(CheckId a, CheckId b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));

    public static bool operator !=(CheckId a, CheckId b) => !(a == b);

    public bool Equals(CheckId other) => other is not null && ToInt() == other.ToInt();

    public override bool Equals(object obj) => obj is CheckId other && Equals(other);

    public override int GetHashCode() => ToInt();

    public int CompareTo(CheckId other) => ToInt().CompareTo(other?.ToInt() ?? 0);

    public override string ToString() => Value;
}
