using LanguageExt;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The start and end positions of a stretch of document text. Either may be missing while a
/// range is built from two halves (e.g. a caption's start and end bookmarks).
/// </summary>
public sealed class TextBounds
{
    private TextBounds(Option<TextPosition> start, Option<TextPosition> end)
    {
        Start = start;
        End = end;
    }

    public Option<TextPosition> Start { get; }

    public Option<TextPosition> End { get; }

    /// <summary>The start as a number (0 when missing).</summary>
    public int StartValue => Start.Match(p => p.Value, () => 0);

    /// <summary>The end as a number (0 when missing).</summary>
    public int EndValue => End.Match(p => p.Value, () => 0);

    public bool HasStart => Start.IsSome;

    public bool HasEnd => End.IsSome;

    public static TextBounds New(int start, int end) => new TextBounds(Some(TextPosition.New(start)), Some(TextPosition.New(end)));

    public static TextBounds New(Option<int> start, Option<int> end) => new TextBounds(start.Map(TextPosition.New), end.Map(TextPosition.New));

    public static TextBounds New(Option<TextPosition> start, Option<TextPosition> end) => new TextBounds(start, end);

    public TextBounds WithStart(int start) => new TextBounds(Some(TextPosition.New(start)), End);

    public TextBounds WithEnd(int end) => new TextBounds(Start, Some(TextPosition.New(end)));

    /// <summary>Whether both bounds are known and the two stretches share at least one character.</summary>
    public bool Overlaps(TextBounds other) =>
        HasStart && HasEnd && other is not null && other.HasStart && other.HasEnd
        && StartValue < other.EndValue && other.StartValue < EndValue;

    public override string ToString() =>
        $"{Start.Match(s => s.ToString(), () => "?")}-{End.Match(e => e.ToString(), () => "?")}";
}
