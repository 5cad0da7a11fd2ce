/*
 * Turns gathered document data into a draft-data object whose paragraph list records where each
 * paragraph sits in the full document text. TransformToDraftData builds a BareDraftData from three
 * things: the text, the gathered data itself, and the paragraph list that TransformTo computes.
 * TransformTo walks the paragraph strings in order and finds each one in the text after the end of
 * the one before. It pairs each paragraph with the first word, word count and expected type stored
 * at the same index.
 */
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Wrappers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace PerfectIt.MultiDoc
{
    public static class GatherInfoExtensions
    {
        private static readonly TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter tracer =
            TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter.GetLogger(typeof(GatherInfoExtensions));

        public static IDraftData TransformToDraftData(this GatherData gatherData)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("TransformToDraftData", null, new[] { "gatherData" }, new object[] { gatherData });

            var traceStart = Stopwatch.GetTimestamp();

            IDraftData draftData;

            try
            {
                // Object initializers run in order, so a null gatherData throws when DocumentText
                // is read, before TransformTo is ever called.
                draftData = new BareDraftData
                {
                    Text = gatherData.DocumentText,
                    GatherResults = gatherData,
                    ParagraphInfo = TransformTo(gatherData)
                };
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("TransformToDraftData", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("TransformToDraftData", null, traceStart, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { draftData });

            return draftData;
        }


        private static List<ParagraphInfo> TransformTo(GatherData draftData)
        {
            var result = new List<ParagraphInfo>();

            var previousIndex = 0;

            // Null data or a null paragraph array gives a count of zero, and so an empty list.
            var count = draftData?.arrParagraphStrings?.Length ?? 0;

            for (var i = 0; i < count; i++)
            {
                var paragraph = draftData?.arrParagraphStrings?.ElementAtOrDefault(i);

                if (paragraph == null)
                {
                    continue;
                }

                // Searching from the previous end keeps repeated paragraphs apart. With text "Hi
                // Hi" and paragraphs "Hi " and "Hi", the first spans 0 to 3, and the second is
                // searched from 3 and spans 3 to 5 instead of matching at 0 again.
                var startIndex = draftData.DocumentText.IndexOf(paragraph, previousIndex, StringComparison.Ordinal);
                var endIndex = startIndex + paragraph.Length;

                previousIndex = endIndex;

                // Id is the source index, so skipped null paragraphs leave gaps in the Ids. A
                // missing or too-short side array gives a null first word, a word count of 0 or a
                // type of 0.
                result.Add(new ParagraphInfo
                {
                    Id = i,
                    FirstWord = draftData.arrStrFirstWordsSplit?.ElementAtOrDefault(i),
                    WordCount = draftData.WordCountInEachParaFromSplit?.ElementAtOrDefault(i) ?? 0,
                    ParagraphType = (ParagraphTypes.ExpectedType?) draftData.arrExpectedParaTypes?.ElementAtOrDefault(i) ?? 0,
                    StartIndex = startIndex,
                    EndIndex = endIndex
                });
            }

            return result;
        }
    }
}
