namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// Check ids as the fix code of the task pane switches on them (a check's id cast to this enum);
/// each value is the id of its check in <c>CheckTypes</c>.
/// </summary>
public enum WdsCheckTypes
{
    FindAndReplace = 6,
    NumberOf = 10,
    UserTerms = 13,
    StylePoints = 14,
    Italics = 20,
    AbbrevUsedBeforeDefinition = 25,
    AbbrevDefinedTwice = 27,
    AbbrevNotDefined = 31,
    HeadingCapitalisation = 36,
    SuperscriptNumbers = 42,
    /// <summary>No check of the add-in has this id.</summary>
    ItalicCitationsOfCaseLaw = 43,
    ListPunctuation = 44,
    BulletedLists = 46,
    TableCapitalisation = 49,
}
