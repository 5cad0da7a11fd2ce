using LanguageExt;

namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// Builds ranges of a section map from their two halves.
/// </summary>
public static class TextBoundsMapExtensions
{
    /// <summary>Sets the start of the range under <paramref name="key"/>, keeping any end it has.</summary>
    public static Map<K, TextBounds> AddOrUpdateStartRange<K>(this Map<K, TextBounds> map, K key, TextPosition start) =>
        map.AddOrUpdate(key, map.Find(key).Match(b => b.WithStart(start.Value), () => TextBounds.New(Prelude.Some(start), Option<TextPosition>.None)));

    /// <summary>Sets the end of the range under <paramref name="key"/>, keeping any start it has.</summary>
    public static Map<K, TextBounds> AddOrUpdateEndRange<K>(this Map<K, TextBounds> map, K key, TextPosition end) =>
        map.AddOrUpdate(key, map.Find(key).Match(b => b.WithEnd(end.Value), () => TextBounds.New(Option<TextPosition>.None, Prelude.Some(end))));
}
