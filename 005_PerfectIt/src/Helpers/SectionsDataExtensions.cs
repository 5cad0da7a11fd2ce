using System;
using System.Linq;

using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Helpers;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

using LanguageExt;

using static TorvoTor.PerfectIt.Core.Checks.Configuration.CheckTypes;
using static TorvoTor.PerfectIt.Core.Gather.GatherFromString;
using static TorvoTor.PerfectIt.Styles.DataTypes.Extensions.StyleGlobalSettingExtensions;
using static LanguageExt.Prelude;
using Map = LanguageExt.Map;

namespace PerfectIt.Helpers
{
    /// <summary>
    /// Methods for maniplulating the SectionData
    /// </summary>
    public static class SectionsDataExtensions
    {
        #region SectionsData Extension Methods
        /// <summary>
        /// Helper function to add mnore Quotes ranges to the SectionsData.
        /// </summary>
        /// <param name="sections">Existing SectionsData.</param>
        /// <param name="quoteRangesToSkip">New Quote range values.</param>
        /// <returns>Modified SectionsData containing updated Quote ranges.</returns>
        public static SectionsData UpdateQuoteRanges(this SectionsData sections,
            Range[] quoteRangesToSkip)
        {
            // A null array leaves the existing quote ranges untouched.
            if (quoteRangesToSkip == null)
            {
                return sections;
            }

            // The loop index, not a running count of stored ranges, is used as the key. A null
            // entry therefore leaves a gap in the keys, and the same index on a later call
            // overwrites the earlier range.
            for (int count = 0; count < quoteRangesToSkip.Length; count++)
            {
                Range x = quoteRangesToSkip[count];

                // Don't set it if it's empty
                if (x == null)
                {
                    continue;
                }

                TextBounds bounds = TextBounds.New(Some(x.Start), Some(x.End));
                sections = sections.With(QuoteRanges: sections.QuoteRanges.AddOrUpdate(QuoteKey.New(count), bounds));
            }

            return sections;
        }

        /// <summary>
        /// Helper function to add the bookmarks to the SectionsData.
        /// </summary>
        /// <param name="sections">Existing SectionsData.</param>
        /// <param name="bookmarks">Existing bookmarks from the document.</param>
        /// <returns>Modified SectionsData containing existing bookmark ranges.</returns>
        public static SectionsData PopulateBookmarks(this SectionsData sections,
            Bookmarks bookmarks)
        {
            int intBookmark = 0;
            int intBookmarkCaptionStart = 0;
            int intBookmarkCaptionEnd = 0;

            // The bookmark map is rebuilt from scratch on each call, so ranges from an earlier run
            // never survive.
            sections = sections.With(BookmarkRanges: Map.empty<BookmarkKey, TextBounds>());

            foreach (Bookmark oBookmark in bookmarks)
            {
                try
                {
                    string upperCaseName = oBookmark.Name.ToUpper();
                    int length = upperCaseName.Length;
                    int startIgnore = 0;
                    // Bookmark names are compared upper-cased, so "_Ref74..." and "_REF74..."
                    // match alike. The "_REF74" prefix is tested before the shorter "_REF" prefix,
                    // because every "_REF74" name would also match "_REF"; swapping the branches
                    // would turn every caption start into a caption end.
                    if (length >= 6 && upperCaseName.Substring(0, 6) == "_REF74")
                    {
                        // Strip from start of bookmark
                        intBookmarkCaptionStart = oBookmark.Start;

                        // In case this IS the start of the whole document
                        if (intBookmarkCaptionStart == 0)
                        {
                            // Start 0 is used below as "no start seen", so a caption bookmark at
                            // the very start of the document is moved to position 1 to keep it
                            // from being dropped.
                            intBookmarkCaptionStart = 1;
                        }

                        // A name that is exactly "_REF74" leaves startIgnore at 0, so the else
                        // branch below resets the key to 0 instead of parsing a number.
                        if (length > 6)
                        {
                            startIgnore = 6;
                        }
                    }
                    else if (length >= 4 && upperCaseName.Substring(0, 4) == "_REF")
                    {
                        intBookmarkCaptionEnd = oBookmark.End;

                        if (length > 4)
                        {
                            startIgnore = 4;
                        }
                    }

                    if (startIgnore > 0)
                    {
                        // For "_REF74123" the suffix is "123", giving key 123, and "_REF456" gives
                        // key 456. The start half and the end half of one caption are paired only
                        // when their numeric suffixes match.
                        string allButBeginning = upperCaseName.Substring(startIgnore, length - startIgnore);
                        // A suffix that is not numeric leaves intBookmark unchanged from the
                        // previous bookmark, so this bookmark's start or end is filed under that
                        // earlier key.
                        if (allButBeginning.IsNumeric())
                        {
                            intBookmark = Convert.ToInt32(allButBeginning);
                        }
                    }
                    else
                    {
                        intBookmark = 0;
                    }

                    // Only one of start and end is set per bookmark, and each is merged into the
                    // existing entry for its key, so the two halves can arrive in either order.
                    if (intBookmarkCaptionStart > 0)
                    {
                        sections = sections.With(BookmarkRanges: sections.BookmarkRanges.AddOrUpdateStartRange(BookmarkKey.New(intBookmark),
                                                     TextPosition.New(intBookmarkCaptionStart)));
                    }

                    if (intBookmarkCaptionEnd > 0)
                    {
                        sections = sections.With(BookmarkRanges: sections.BookmarkRanges.AddOrUpdateEndRange(BookmarkKey.New(intBookmark),
                                                     TextPosition.New(intBookmarkCaptionEnd)));
                    }

                    // Both positions are cleared on every pass, so a start or end is never carried
                    // into the next bookmark.
                    intBookmarkCaptionStart = 0;
                    intBookmarkCaptionEnd = 0;
                }
                catch (Exception)
                {
                    // Don't raise errors on these - we use the guts of the string to derive the bookmark
                    // and so we can end up with wrong strings, e.g. "_Reference" and we can't convert that to a number
                }
            }

            // Keys that got only a start or only an end are removed. Every remaining bookmark
            // range has both bounds.
            sections = SectionsData.bookmarkRanges.Set(sections.BookmarkRanges.Filter((k, v) => v.HasStart && v.HasEnd), sections);

            return sections;
        }

        /// <summary>
        /// Helper function to prepare references for refence checks.
        /// </summary>
        /// <param name="sections">Existing SectionsData.</param>
        /// <param name="checkType">The type of check to prepare references for.</param>
        /// <param name="currentStyle">The style to prepare the references for.</param>
        /// <param name="gatherData">Content to prepare for paragraphs.</param>
        /// <returns>Modified SectionsData containing existing reference ranges.</returns>
        public static SectionsData PrepareReferences(this SectionsData sections,
            CheckType checkType, StyleDefinition currentStyle, GatherData gatherData)
        {
            // With no gathered data there is nothing to map, so the reference ranges are left as
            // they are.
            if (gatherData == null)
            {
                return sections;
            }
            else if (GetIgnoreReferences(currentStyle.GlobalSettings))
            {
                // The removal list needs both the expected paragraph types and the paragraph
                // strings. If either is missing, an empty paragraph map is stored instead.
                int length = gatherData?.arrExpectedParaTypes?.Length ?? 0;
                int[] removeReferences = new int[length];
                Map<ParagraphKey, bool> fillValues = gatherData.arrExpectedParaTypes != null
                                                  && gatherData.arrParagraphStrings != null
                    ? MakeDocArryToRemoveReferencesList(gatherData.arrExpectedParaTypes,
                            gatherData.arrParagraphStrings, removeReferences).Map((e, m) => (ParagraphKey.New(e), m)).ToMap()
                    : Map.empty<ParagraphKey, bool>();

                // The thirteenth argument sets only the paragraph-removal map; the null arguments
                // leave the other members unchanged. The last flag is true only for the
                // abbreviation-in-two-forms check.
                return sections.With(null, null, null, null, null, null, null, null, null, null, null, null, fillValues)
                    .FillReferenceRanges(gatherData.arrExpectedParaTypes, checkType == AbbrevInTwoForms);
            }
            else if (checkType == AbbrevInTwoForms)
            {
                // Even when references are not ignored, the abbreviation-in-two-forms check still
                // needs reference ranges filled, with an empty paragraph-removal map.
                return sections.With(null, null, null, null, null, null, null, null, null, null, null, null, Map.empty<ParagraphKey, bool>())
                    .FillReferenceRanges(gatherData.arrExpectedParaTypes, true);
            }

            return sections;
        }

        /// <summary>
        /// Helper function to prepare References for endnote.
        /// </summary>
        /// <param name="sections">Existing SectionsData.</param>
        /// <param name="fields">Endnote fields in docuement.</param>
        /// <returns>Modified SectionsData containing existing field ranges.</returns>
        public static SectionsData PrepareReferencesForEndnote(this SectionsData sections,
            Fields fields)
        {
            // Field ranges are reset only when the document has fields. With no fields the old
            // field ranges are kept and returned unchanged.
            var fieldsToUse = Map.empty<FieldKey, TextBounds>();
            try
            {
                if (fields != null && fields.Count > 0)
                {
                    int intEndnoteIndex = 0;
                    try
                    {
                        foreach (Field oField in fields)
                        {
                            // A failure on one field skips only that field, so the keys stay
                            // consecutive over the fields that succeeded.
                            try
                            {
                                // Only add-in fields whose code names a reference document or
                                // reference callout are kept. Each field's result range, not its
                                // code range, is stored.
                                if (oField.Type == WdFieldType.wdFieldAddin
                                    && !string.IsNullOrEmpty(oField.Code.Text)
                                    && (oField.Code.Text.Contains(@"ADDIN EW.RefDoc")
                                        || oField.Code.Text.Contains(@"ADDIN EW.RefCallout")))
                                {
                                    var bounds = TextBounds.New(Some(oField.Result.Start), Some(oField.Result.End));
                                    fieldsToUse = fieldsToUse.AddOrUpdate(FieldKey.New(intEndnoteIndex), bounds);
                                    // The key counts matching fields only, so keys run 0, 1, 2
                                    // with no gaps whatever other fields lie between them.
                                    intEndnoteIndex++;
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
                else
                {
                    return sections;
                }
            }
            catch { }

            return sections.With(FieldRanges: fieldsToUse);
        }

        /// <summary>
        /// Helper function to prepare table ranges.
        /// </summary>
        /// <param name="sections">Existing SectionsData.</param>
        /// <param name="checkType">The type of check to prepare tables for.</param>
        /// <param name="style">The current style to prepare tables for.</param>
        /// <param name="arrExpected">Contents of expected tables.</param>
        /// <returns>Modified SectionsData containing existing table ranges.</returns>
        public static SectionsData PrepareTables(this SectionsData sections,
            CheckType checkType, StyleDefinition style, int[] arrExpected)
        {
            // Table ranges are filled when either the global setting or the check's own
            // "TableCanSkip" setting asks for it. Otherwise they are cleared.
            return !GetIgnoreTables(style.GlobalSettings)
            && !IsTablesIgnored(checkType, style)
                ? sections.With(TableRanges: Map.empty<TableKey, TextBounds>())
                : sections.FillTableRanges(arrExpected);
        }


        /// <summary>
        /// Helper function check if the user has set styles to ignore table captions.
        /// </summary>
        /// <param name="checkType">The type of check to prepare tables for.</param>
        /// <param name="style">The current style to prepare tables for.</param>
        /// <returns>Does the user have a style for an Ignore Table Style.</returns>
        private static bool IsTablesIgnored(CheckType checkType, StyleDefinition style)
        {
            Option<StyleResults> results = style.GetStyleResultsForCheck(checkType);

            // A check with no style results never counts tables as skippable.
            return results.Match(x =>
            {
                string[,] settings = x.Settings;
                // Each settings row is read with the name in column 0 and the level in column 3.
                // GetUpperBound makes the loop inclusive of the last row.
                for (int i = 0; i <= settings.GetUpperBound(0); i++)
                {
                    if (settings[i, 0] == "TableCanSkip" && settings[i, 3] == "Should")
                    {
                        return true;
                    }
                }

                return false;
            }, () => false);
        }

        /// <summary>
        /// Helper function to prepare figure titles.
        /// </summary>
        /// <remarks>Generically refered to as "figure title" here but in reality is "text box/dialog/table/textbox/dialog" </remarks>
        /// <param name="sections">Existing SectionsData.</param>
        /// <param name="checkType">The type of check to prepare figure titles for.</param>
        /// <param name="style">The current style to prepare figure titles for.</param>
        /// <param name="arrExpected">Contents of expected figure title.</param>
        /// <returns>Modified SectionsData containing existing figure title ranges.</returns>
        public static SectionsData PrepareFigureTitles(this SectionsData sections,
            CheckType checkType, StyleDefinition style, int[] arrExpected)
        {
            // This follows the same rule as the tables: either the global setting or the check's
            // "FigureCanSkip" setting fills the ranges; otherwise they are cleared.
            return !GetIgnoreTableBoxFigureTitles(style.GlobalSettings)
                   && !IsFigureTitlesIgnored(checkType, style)
                ? sections.With(FigureTitleRanges: Map.empty<FigureTitleKey, TextBounds>())
                : sections.FillFigureTitleRanges(arrExpected);
        }


        /// <summary>
        /// Helper function to check to the user has set a style to Figure Ignore Captions for the type of style.
        /// </summary>
        /// <param name="checkType">The type of check to prepare figure titles for.</param>
        /// <param name="style">The current style to prepare figure titles for.</param>
        /// <returns>Does the user have a figure ignore for the current style type.</returns>
        private static bool IsFigureTitlesIgnored(CheckType checkType, StyleDefinition style)
        {
            Option<StyleResults> results = style.GetStyleResultsForCheck(checkType);

            return results.Match(x =>
            {
                string[,] settings = x.Settings;
                for (int i = 0; i <= settings.GetUpperBound(0); i++)
                {
                    // Only the exact level "Should" counts, and the comparison is case-sensitive.
                    if (settings[i, 0] == "FigureCanSkip" && settings[i, 3] == "Should")
                    {
                        return true;
                    }
                }

                return false;
            }, () => false);
        }

        /// <summary>
        /// Helper function to prepare abstract ranges.
        /// </summary>
        /// <param name="sections">Existing SectionsData.</param>
        /// <param name="checkType">The type of check to prepare abstracts for.</param>
        /// <param name="style">The current style to prepare abstracts for.</param>
        /// <param name="arrIsAbstract">Contents of expected abstracts.</param>
        /// <returns>Modified SectionsData containing existing abstract ranges.</returns>
        public static SectionsData PrepareAbstracts(this SectionsData sections,
            CheckType checkType, StyleDefinition style, bool[] arrIsAbstract)
        {
            // Unlike tables and figure titles, abstracts depend only on the global setting, so
            // checkType plays no part here.
            return !GetIgnoreAbstracts(style.GlobalSettings)
                ? sections.With(AbstractRanges: Map.empty<AbstractKey, TextBounds>())
                : sections.FillAbstractRanges(arrIsAbstract);
        }
        #endregion
    }
}
