namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The key of a bookmarked range (caption or check region) in <see cref="SectionsData"/>.
/// </summary>
public sealed class BookmarkKey : IndexKey<BookmarkKey>
{
    private BookmarkKey(int value) : base(value) { }

    public static BookmarkKey New(int value) => new BookmarkKey(value);
}
