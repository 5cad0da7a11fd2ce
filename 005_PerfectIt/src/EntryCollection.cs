/*
 * An immutable list of file check results. Append leaves this instance unchanged and returns a new
 * collection, so callers must keep the returned value. A lookup needs both the file name and the
 * test to match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanguageExt;

internal sealed class EntryCollection : Record<EntryCollection>
{
    private readonly Lst<FileCheckResult> analysisEntries = Lst<FileCheckResult>.Empty;

    private EntryCollection(Lst<FileCheckResult> entries) => this.analysisEntries = entries;

    private EntryCollection()
    {
    }

    /// <summary>
    /// When we have no entries built up yet, ie start from the beginning.
    /// </summary>
    public static EntryCollection CreateEmpty() => new EntryCollection();

    public EntryCollection Append(FileCheckResult ae) => new EntryCollection(analysisEntries.Add(ae));

    /// <summary>
    /// Find yields an optional match, and ToEither turns no match into a Failure rather than a
    /// null.
    /// </summary>
    public Either<TorvoTor.DataTypes.Failure, FileCheckResult> FindEntry(string fileName, string test) => analysisEntries.Find(fn => (fn.fileName == fileName) && (fn.test == test)).ToEither(new TorvoTor.DataTypes.Failure("The entry was not found"));

    /// <summary>
    /// ToList builds a new list, so changes to it do not reach this collection.
    /// </summary>
    public List<FileCheckResult> GetEntries() => analysisEntries.ToList<FileCheckResult>();
}
