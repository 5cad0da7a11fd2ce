namespace TorvoTor.PerfectIt.Core.Gather.Dynamic;

/// <summary>
/// How a document's paragraphs changed between two readings: not at all, paragraphs inserted in
/// one place, paragraphs deleted from one place, or changes the paragraph adjustment can't
/// follow (complex).
/// </summary>
public sealed class ModificationStatus
{
    private ModificationStatus(string name, int firstParagraph, int count)
    {
        Name = name;
        FirstParagraph = firstParagraph;
        Count = count;
    }

    public string Name { get; }

    /// <summary>The first paragraph (0-based) that changed.</summary>
    public int FirstParagraph { get; }

    /// <summary>How many paragraphs were inserted or deleted.</summary>
    public int Count { get; }

    public static ModificationStatus Unchanged { get; } = new ModificationStatus(nameof(Unchanged), -1, 0);

    public static ModificationStatus Complex { get; } = new ModificationStatus(nameof(Complex), -1, 0);

    public static ModificationStatus Inserted(int first, int count) => new ModificationStatus(nameof(Inserted), first, count);

    public static ModificationStatus Deleted(int first, int count) => new ModificationStatus(nameof(Deleted), first, count);

    public override bool Equals(object obj) => obj is ModificationStatus o && o.Name == Name && o.FirstParagraph == FirstParagraph && o.Count == Count;

    public override int GetHashCode() => Name.GetHashCode() ^ FirstParagraph ^ (Count << 16);

    public static bool operator ==(ModificationStatus a, ModificationStatus b) => a?.Equals(b) ?? b is null;

    public static bool operator !=(ModificationStatus a, ModificationStatus b) => !(a == b);

    public override string ToString() => FirstParagraph < 0 ? Name : $"{Name} {Count} at {FirstParagraph}";
}
