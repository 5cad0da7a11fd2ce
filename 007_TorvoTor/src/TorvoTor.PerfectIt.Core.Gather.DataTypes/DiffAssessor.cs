/*
 * Compares two readings of a document split into paragraphs at '\r'. It skips the paragraphs the
 * two share at the start, then those they share at the end without overlapping the first run, and
 * the remainder decides the result: only additions means an insertion, only removals a deletion,
 * both means complex.
 */
using System;
using TorvoTor.PerfectIt.Core.Gather.Dynamic;

namespace TorvoTor.PerfectIt.Core.Gather.DataTypes;

/// <summary>
/// Tells how a document's text changed between two readings, paragraph by paragraph
/// (paragraphs end with '\r').
/// </summary>
public static class DiffAssessor
{
    public static ModificationStatus AssessChanges(string before, string after)
    {
        var a = (before ?? string.Empty).Split('\r');
        var b = (after ?? string.Empty).Split('\r');
        // Null text counts as empty, which Split turns into one empty paragraph.
        int prefix = 0;
        while (prefix < a.Length && prefix < b.Length && a[prefix] == b[prefix]) prefix++;
        if (prefix == a.Length && prefix == b.Length) return ModificationStatus.Unchanged;
        // For "A\rB\rC" against "A\rX\rB\rC": prefix 1, suffix 2, so 0 removed and 1 added, which
        // gives Inserted(1, 1).
        int suffix = 0;
        while (suffix < a.Length - prefix && suffix < b.Length - prefix && a[a.Length - 1 - suffix] == b[b.Length - 1 - suffix]) suffix++;
        // The suffix loop never passes the prefix, so these counts are never negative.
        int removed = a.Length - prefix - suffix, added = b.Length - prefix - suffix;
        if (removed == 0) return ModificationStatus.Inserted(prefix, added);
        if (added == 0) return ModificationStatus.Deleted(prefix, removed);
        return ModificationStatus.Complex;
    }
}
