// Stand-in for the enumerations of Microsoft.Office.Interop.Word (Word's primary interop assembly, not served here).
// Only the values the add-in names; the numbers are Word's own.
namespace Microsoft.Office.Interop.Word
{
    public enum WdUnits { wdCharacter = 1, wdWord = 2, wdSentence = 3, wdParagraph = 4, wdLine = 5, wdStory = 6, wdCell = 12 }

    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }

    public enum WdColorIndex
    {
        wdAuto = 0, wdNoHighlight = 0, wdBlack = 1, wdBlue = 2, wdTurquoise = 3, wdBrightGreen = 4, wdPink = 5, wdRed = 6,
        wdYellow = 7, wdWhite = 8, wdDarkBlue = 9, wdTeal = 10, wdGreen = 11, wdViolet = 12, wdDarkRed = 13,
        wdDarkYellow = 14, wdGray50 = 15, wdGray25 = 16, wdUndefined = 9999999
    }

    public enum WdStoryType { wdMainTextStory = 1, wdFootnotesStory = 2, wdEndnotesStory = 3, wdCommentsStory = 4 }

    public enum WdFieldType
    {
        wdFieldRef = 3, wdFieldFootnoteRef = 5, wdFieldIndex = 8, wdFieldSequence = 12, wdFieldTOC = 13,
        wdFieldPageRef = 37, wdFieldNoteRef = 72, wdFieldTOA = 73, wdFieldAddin = 81, wdFieldHyperlink = 88
    }

    public enum WdBuiltinStyle { wdStyleNormal = -1, wdStyleHeading1 = -2, wdStyleHeading2 = -3, wdStyleHeading3 = -4, wdStyleHeading4 = -5 }

    public enum WdProtectionType { wdNoProtection = -1, wdAllowOnlyRevisions = 0, wdAllowOnlyComments = 1, wdAllowOnlyFormFields = 2, wdAllowOnlyReading = 3 }

    public enum WdRevisionType { wdNoRevision = 0, wdRevisionInsert = 1, wdRevisionDelete = 2, wdRevisionProperty = 3, wdRevisionStyle = 8 }

    public enum WdListType { wdListNoNumbering = 0, wdListListNumOnly = 1, wdListBullet = 2, wdListSimpleNumbering = 3 }

    public enum WdLineStyle { wdLineStyleNone = 0, wdLineStyleSingle = 1 }

    public enum WdSaveOptions { wdDoNotSaveChanges = 0, wdSaveChanges = -1, wdPromptToSaveChanges = -2 }

    public enum WdStatistic { wdStatisticWords = 0, wdStatisticLines = 1, wdStatisticPages = 2, wdStatisticCharacters = 3, wdStatisticParagraphs = 4 }

    public enum WdFindWrap { wdFindStop = 0, wdFindContinue = 1, wdFindAsk = 2 }

    public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1, wdReplaceAll = 2 }

    public enum WdTextureIndex { wdTextureNone = 0 }

    public enum WdColor { wdColorAutomatic = -16777216 }

    public enum WdUnderline { wdUnderlineNone = 0, wdUnderlineSingle = 1 }
}
