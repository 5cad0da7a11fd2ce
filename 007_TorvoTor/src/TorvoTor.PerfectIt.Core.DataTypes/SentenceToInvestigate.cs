namespace TorvoTor.PerfectIt.Core.DataTypes;

/// <summary>
/// A sentence a check reports as a whole (e.g. a long sentence or quotation): its text, the
/// paragraph it is in and its place in the document text.
/// </summary>
public class SentenceToInvestigate
{
}
