using LanguageExt;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The start and end positions of a stretch of document text. Either may be missing while a
/// range is built from two halves (e.g. a caption's start and end bookmarks).
/// </summary>
public sealed class TextBounds
{
    private TextBounds(Option<int> start, Option<int> end)
    {
        Start = start;
        End = end;
    }

    public Option<int> Start { get; }

    public Option<int> End { get; }

    public bool HasStart => Start.IsSome;

    public bool HasEnd => End.IsSome;

    public static TextBounds New(int start, int end) => new TextBounds(Some(start), Some(end));

    public static TextBounds New(Option<int> start, Option<int> end) => new TextBounds(start, end);

    public TextBounds WithStart(int start) => new TextBounds(Some(start), End);

    public TextBounds WithEnd(int end) => new TextBounds(Start, Some(end));

    /// <summary>Whether both bounds are known and the two stretches share at least one character.</summary>
    public bool Overlaps(TextBounds other) =>
        HasStart && HasEnd && other is not null && other.HasStart && other.HasEnd
        && (int)Start < (int)other.End && (int)other.Start < (int)End;

    /// <summary>Whether both bounds are known and <paramref name="other"/> lies wholly inside.</summary>
    public bool Contains(TextBounds other) =>
        HasStart && HasEnd && other is not null && other.HasStart && other.HasEnd
        && (int)Start <= (int)other.Start && (int)other.End <= (int)End;

    public override string ToString() =>
        $"{Start.Match(s => s.ToString(), () => "?")}-{End.Match(e => e.ToString(), () => "?")}";
}
