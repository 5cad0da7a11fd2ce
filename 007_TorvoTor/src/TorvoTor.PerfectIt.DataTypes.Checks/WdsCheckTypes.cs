namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// Check ids as the fix code of the task pane switches on them (a check's id cast to this enum).
/// </summary>
public enum WdsCheckTypes
{
    FindAndReplace = 6,
    NumberOf = 10,
    StylePoints = 11,
    UserTerms = 13,
    Italics = 16,
    AbbrevUsedBeforeDefinition = 19,
    AbbrevDefinedTwice = 20,
    AbbrevNotDefined = 21,
    HeadingCapitalisation = 25,
    SuperscriptNumbers = 28,
    ListPunctuation = 29,
    BulletedLists = 31,
    TableCapitalisation = 34,
    ItalicCitationsOfCaseLaw = 42,
}
