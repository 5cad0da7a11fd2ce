/*
 * Wraps a character offset as an immutable value made only through New. Equality and the hash code
 * come from the number alone, so two positions built from 12 are equal, hash alike and print as
 * "12".
 */
using System;

namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// A character position in the document text.
/// </summary>
public sealed class TextPosition : IEquatable<TextPosition>
{
    private TextPosition(int value) => Value = value;

    public int Value { get; }

    public static TextPosition New(int value) => new TextPosition(value);

    public bool Equals(TextPosition other) => other is not null && other.Value == Value;

    public override bool Equals(object obj) => obj is TextPosition other && Equals(other);

    public override int GetHashCode() => Value;

    public override string ToString() => Value.ToString();
}
