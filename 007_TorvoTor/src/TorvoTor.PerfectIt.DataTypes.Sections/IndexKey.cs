using System;

namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// A numbered key of one kind of section range (a paragraph, a quote, a bookmark…). Keys of one
/// kind compare by their number, so they sort in document order inside a map.
/// </summary>
public abstract class IndexKey<TKey> : IEquatable<TKey>, IComparable<TKey>, IComparable
    where TKey : IndexKey<TKey>
{
    protected IndexKey(int value) => Value = value;

    public int Value { get; }

    public bool Equals(TKey other) => other is not null && other.Value == Value;

    public override bool Equals(object obj) => obj is TKey other && Equals(other);

    public override int GetHashCode() => Value;

    public int CompareTo(TKey other) => other is null ? 1 : Value.CompareTo(other.Value);

    public int CompareTo(object obj) => CompareTo(obj as TKey);

    public override string ToString() => Value.ToString();
}
