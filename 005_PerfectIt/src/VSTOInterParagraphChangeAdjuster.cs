/*
 * Reads every paragraph of a Word document and maps previously recorded per-paragraph data (types,
 * abstract flags, figure points, heading case) onto the current paragraphs after some were
 * inserted or deleted. AdjustFor first loads each paragraph's word count, uppercased first word,
 * and blank, table and list state into 1-based arrays, and records its start and end in the
 * sections data. It then pairs expected and actual entries by equal word count and first word
 * across several widening passes. Each pass only fills entries that earlier passes left unmatched,
 * so the passes must run in order. Type codes that contradict a paragraph's own properties are
 * then cleared, gaps are filled from formatting, and both data sets are returned.
 */
using System;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Core.Gather.DataTypes;
using TorvoTor.PerfectIt.Core.Gather.Dynamic;
using TorvoTor.PerfectIt.Core.Services;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.Utilities;
using LanguageExt;

namespace PerfectIt
{
	/// <summary>
	/// This class realigns the expected paragraph data of a document with its current paragraphs
	/// after paragraphs have been added or removed, and records the text bounds of each paragraph.
	/// </summary>
	public class VSTOInterParagraphChangeAdjuster : IInterParagraphChangeAdjuster
	{
		private static LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(VSTOInterParagraphChangeAdjuster));
		/// <summary>
		/// The document whose paragraphs are read afresh on each AdjustFor call; it is the only
		/// state the adjuster keeps between calls.
		/// </summary>
		private readonly Document m_docTesting;

		public VSTOInterParagraphChangeAdjuster(Document docTesting)
		{
			m_docTesting = docTesting;
		}

		/// <summary>
		/// Performs the realignment of the expected paragraph data with the paragraphs of the document
		/// </summary>
		public (ParagraphAdjustmentData adjustmentData, SectionsData sectionsData) AdjustFor(ParagraphAdjustmentData data, SectionsData sections)
		{
			// The arrays below are indexed from 1 to paraCount and slot 0 is left aside, so most
			// are sized paraCount + 1.
			var paraCount = m_docTesting.Paragraphs.Count;


			// The expected data is treated as holding two more slots than recorded paragraphs, so
			// the entry count is the length less two.
			var expectedTypeCount = (data.ExpectedTypes.Length()) - 2;

			// Positive when paragraphs were removed and negative when added; for example, 40
			// expected against 37 present gives 3, which later caps how far the first pass may
			// shift its offset.
			var calc = expectedTypeCount - paraCount; //calc whether we are increasing or decreasing

			// Only positions present on both sides can be compared one for one.
			var m_count = expectedTypeCount <= paraCount ? expectedTypeCount : paraCount;

			var expectedTypes = data.ExpectedTypes.ToArray();
			var abstractFlags = data.IsAbstract.ToArray();
			var wordCountPerPara = data.WordCountPerParagraph.ToArray();
			var firstWords = data.UpperCaseFirstWords.ToArray();
			var figurePoints = data.FigurePoints.ToArray();
			var simpleHeadingCase = data.SimpleHeadingCase.ToArray();

			bool[] isBlank = new bool[(paraCount) + 1];
			int[] tableCount = new int[(paraCount) + 1];
			int[] borderLineStyle = new int[(paraCount) + 1];
			int[] listTypes = new int[(paraCount) + 1];
			string[] strFirstWord = new string[(paraCount) + 1];
			bool[] skipDataPoints = new bool[(paraCount) + 1];
			// foundMatches has a spare slot so that the neighbour check at i + 1 for the last
			// paragraph stays in range.
			int[] foundMatches = new int[(paraCount) + 2];
			string[] actualText = new string[(paraCount) + 1];
			int[] newAdjustmentDataPoints = new int[(paraCount + 2)];
			int[] newdataHeadingCase = new int[(paraCount + 2)];
			int[] figurePointsAndHeadingCase = new int[(paraCount + 1)];
			// The row is an expected index and column 1 holds the actual paragraph matched to it,
			// with values below 1 meaning unmatched. It is sized by the larger count so rows for
			// either side fit.
			int[,] matchedParas = paraCount > expectedTypeCount ? new int[paraCount + 1, 3] : new int[expectedTypeCount + 1, 3];
			int currParaIndex = 0;

			// Load values from document into local collections

			foreach (Paragraph doc in m_docTesting.Paragraphs)
			{
				Paragraph para = doc;
				currParaIndex++;
				Range paraRange = para.Range;
				string strTarget = paraRange.Text;
				if (!string.IsNullOrEmpty(doc.Range.Text))
				{
					string[] strCleanWords = doc.Range.Text.Trim().Split(' ');
					// Stores the word count less one of the trimmed text, the value later compared
					// with the expected word counts; "The quick fox" splits into 3 and stores 2.
					figurePointsAndHeadingCase.SetElementAtOrError(currParaIndex, (strCleanWords.Length - 1));
				}

				var bounds = TextBounds.New(doc.Range.Start, doc.Range.End);

				// Records each paragraph's character range under its 1-based key, replacing any
				// earlier entry for that key.
				sections = SectionsData.paragraphRanges.Update(
					e => e
						.AddOrUpdate(
							ParagraphKey.New(currParaIndex), bounds), sections);

				if (!string.IsNullOrEmpty(strTarget))
				{
					// The raw text is kept before cleaning, so the returned data holds what the
					// document shows.
					actualText.SetElementAtOrError(currParaIndex, string.Copy(strTarget));
					strTarget = TextAdjuster.CleanUpParaText(strTarget);
				}

				// A paragraph whose cleaned text is empty counts as blank and keeps a null first
				// word.
				if (!String.IsNullOrEmpty(strTarget))
				{
					string[] strCleanWords = strTarget.Split();
					string strFirstWordFromSplit = TextAdjuster.GetStrFirstWordFromSplit(strCleanWords);
					strFirstWord.SetElementAtOrError(currParaIndex, strFirstWordFromSplit.ToUpper());
				}
				else
					isBlank.SetElementAtOrError(currParaIndex, true);

				tableCount.SetElementAtOrError(currParaIndex, paraRange.Tables.Count);
				// Borders are only checked outside tables; a single, auto-coloured outside line
				// flags the paragraph with 1.
				if (tableCount.ElementAtOrError(currParaIndex) == 0)
				{
					var docBorder = para.Range.Borders;
					if ((int) docBorder.OutsideLineStyle == (int) WdLineStyle.wdLineStyleSingle)
					{
						if ((int) docBorder.OutsideColorIndex == (int) WdColorIndex.wdAuto)
							borderLineStyle.SetElementAtOrError(currParaIndex, 1);
					}
				}

				// Each paragraph's list type, read by the type checks below.
				listTypes.SetElementAtOrError(currParaIndex, (int) paraRange.ListFormat.ListType);
			}

			// stateVariable is the offset from an actual paragraph to the expected entry it is
			// compared with.
			int stateVariable = 0;
			int targetPara = 0;
			bool preAddGrab = false;

			for (int i = 1; i <= m_count; i++) // iterated through the test doc paras 
			{
				// A mismatch on the previous paragraph moves the offset one step toward calc and
				// never past it. With calc 2, actual paragraph i is compared at most with expected
				// i + 2; with a negative calc the offset falls toward calc instead.
				if (preAddGrab) // last run of the loop we may have found data that needs an adjustment so do that adjustment now 
				{
					if (calc > 0)
					{
						if (stateVariable < calc)
							stateVariable++;
					}
					else
					{
						if (stateVariable > (calc))
							stateVariable--;
					}

					preAddGrab = false;
				}

				targetPara = i + stateVariable;
				// Once the shift runs past the end of the expected data, the remaining paragraphs
				// stay unmatched for later passes.
				if (targetPara > expectedTypeCount)
				{
					continue;
				}

				// A match needs both the word count and the uppercased first word to agree. It
				// copies the expected entry's data to actual paragraph i and records the pair.
				if (wordCountPerPara.ElementAtOrError(targetPara) == figurePointsAndHeadingCase.ElementAtOrError(i))
				{
					if (firstWords.ElementAtOrError(targetPara) == strFirstWord.ElementAtOrError(i))
					{
						foundMatches.SetElementAtOrError(i, expectedTypes.ElementAtOrError(targetPara));
						skipDataPoints.SetElementAtOrError(i, abstractFlags.ElementAtOrError(targetPara));
						newAdjustmentDataPoints.SetElementAtOrError(i, figurePoints.ElementAtOrError(targetPara));
						newdataHeadingCase.SetElementAtOrError(i, simpleHeadingCase.ElementAtOrError(targetPara));
						matchedParas.SetElementAtOrError(targetPara, 1, i);
					}
				}
				else
				{

					// Only a paragraph that differs in both word count and first word triggers a
					// shift, and only when the paragraph totals differ.
					if (firstWords.ElementAtOrError(targetPara) != strFirstWord.ElementAtOrError(i))
						if (calc != 0) preAddGrab = true;
				}

			}



			// try again on marginals

			for (int i = 1; i <= m_count; i++) // iterated through the test doc paras 
			{
				// In this second pass, an unmatched expected entry i takes the paragraph right
				// after the one matched to i - 1, provided some entry up to five places ahead is
				// matched at the same distance. For example, i - 1 on paragraph 7 and i + 2 on
				// paragraph 10 gives i paragraph 8.
				if (matchedParas.ElementAtOrError(i, 1) < 1)
				{
					for (var e = 1; e <= 5; e++)
					{
						if (i + e <= expectedTypeCount)
						{
							// The first entry has no predecessor to anchor to, so the search ends
							// there.
							if (i - 1 > 0)
							{
								var ii = matchedParas.ElementAtOrError(i + e, 1);
								var dd = matchedParas.ElementAtOrError(i - 1, 1);
								if (dd > 0)
								{
									if (ii > 0)
									{
										if (ii == (dd + 1 + e))
										{
											newAdjustmentDataPoints.SetElementAtOrError(dd + 1, figurePoints.ElementAtOrError(i));
											newdataHeadingCase.SetElementAtOrError(dd + 1, simpleHeadingCase.ElementAtOrError(i));
											skipDataPoints.SetElementAtOrError(dd + 1, abstractFlags.ElementAtOrError(i));
											foundMatches.SetElementAtOrError(dd + 1, expectedTypes.ElementAtOrError(i));
											matchedParas.SetElementAtOrError(i, 1, dd + 1);
											break;
										}
									}
								}
							}
							else
							{
								break;
							}
						}
						else
						{
							break;
						}
					}
				}
			}

			bool includeInit = false;
			int unmatchedCount = 0, nextMatchedIndex = 0, nextMatchedPara = 0;
			bool runMatches = false;

			for (int i = 1; i <= expectedTypeCount; i++) // iterated through the test doc paras 
			{
				if (matchedParas.ElementAtOrError(i, 1) < 1) unmatchedCount = unmatchedCount + 1;
			}

			// The run search is skipped when nothing is unmatched, or when the unmatched count
			// equals calc, the number of paragraphs removed.
			if (unmatchedCount == 0) includeInit = false;
			else if (unmatchedCount == calc) includeInit = false;
			else includeInit = true;

			if (includeInit)
			{
				int previousMatchedPara = 0;
				for (int i = 1; i <= expectedTypeCount; i++) // iterated through the test doc paras 
				{
					if (matchedParas.ElementAtOrError(i, 1) < 1)
					{
						// Walks back to the closest earlier matched entry; the run search below
						// only starts from a positive anchor.
						for (int j = 1; j <= i; j++) // want data from around where we are in the actual document 
						{
							int previousIndex = i - j;
							previousMatchedPara = matchedParas.ElementAtOrError(previousIndex, 1);
							if (previousMatchedPara < 1) {
							}
							else
								break;
						}

						if (previousMatchedPara > 0)
						{

							// Finds the next matched expected entry at or after i; the gap must
							// exceed two entries for a three-entry run to fit.
							for (int y = i; y <= expectedTypeCount; y++)
							{
								if (matchedParas.ElementAtOrError(y, 1) < 1)
								{
								}
								else
								{
									nextMatchedIndex = y;
									nextMatchedPara = matchedParas.ElementAtOrError(y, 1);
									break;
								}
							}

							if (nextMatchedIndex - i > 2)
							{
								for (int w = i; w <= nextMatchedIndex - 2; w++)
								{
									int cnt = 0, countOuter = 0, c = 0;
									// Tries each offset c from 0 to 15 after the anchor paragraph.
									// Expected entries w, w + 1 and w + 2 must be unmatched and
									// agree in word count and first word with paragraphs anchor +
									// c, anchor + c + 1 and anchor + c + 2; any failure resets the
									// run and moves on to the next offset.
									for (c = 0; c <= 15; c++)
									{
										countOuter = c;
										for (int l = 0; l <= 2; l++)
										{
											if (matchedParas.ElementAtOrError(w + l, 1) < 1)
											{
												// Stops checking this offset once the compared
												// paragraph would lie past the last paragraph.
												if (previousMatchedPara + c + l > figurePointsAndHeadingCase.GetUpperBound(0))
												{
													cnt = 0;
													runMatches = false;
													break;
												}
												else if (wordCountPerPara.ElementAtOrError(w + l) == figurePointsAndHeadingCase.ElementAtOrError(previousMatchedPara + c + l))
												{
													if (firstWords.ElementAtOrError(w + l) == strFirstWord.ElementAtOrError(previousMatchedPara + c + l))
													{
														// data is there

														cnt = cnt + 1;
														runMatches = true;
														if (cnt == 3)
														{
															break;
														}
													}
													else
													{
														cnt = 0;
														runMatches = false;
														break;
													}
												}
												else
												{
													cnt = 0;
													runMatches = false;
													break;
												}
											}
											else
											{
												cnt = 0;
												runMatches = false;
												break;
											}
										}

										if ((runMatches && (cnt == 3)))
										{
											// targetIndex has found its match !
											break;
										}
									}

									// A full run of three was found at offset countOuter; for
									// example, anchor 4 and offset 1 pair w to w + 2 with
									// paragraphs 5 to 7. Paragraphs that already have a type are
									// left alone, and the search for this gap ends.
									if (runMatches)
									{
										for (int l = 0; l <= 2; l++)
										{
											if (foundMatches.ElementAtOrError(previousMatchedPara + countOuter + l) < 1)
											{
												foundMatches.SetElementAtOrError(previousMatchedPara + countOuter + l, expectedTypes.ElementAtOrError(w + l));
												skipDataPoints.SetElementAtOrError(previousMatchedPara + countOuter + l, abstractFlags.ElementAtOrError(w + l));
												newAdjustmentDataPoints.SetElementAtOrError(previousMatchedPara + countOuter + l, figurePoints.ElementAtOrError(w + l));
												newdataHeadingCase.SetElementAtOrError(previousMatchedPara + countOuter + l, simpleHeadingCase.ElementAtOrError(w + l));
												matchedParas.SetElementAtOrError(w + l, 1, previousMatchedPara + countOuter + l);
											}
										}

										break;
									}
								}
							}
						}
					}
				}
			}



			// In the fourth pass, each still untyped paragraph i looks for an unmatched expected
			// entry from i - 2 to i + 2 with the same word count and first word, taking the first
			// found from the lowest index up.
			for (int i = 1; i <= m_count; i++) // iterated through the test doc paras 
			{
				if (foundMatches.ElementAtOrError(i) < 1)
				{
					for (int l = -2; l <= 2; l++)
					{
						if (i - l > 0)
						{
							if (i + l <= expectedTypeCount && i + l >= 0)
							{
								if (matchedParas.ElementAtOrError(i + l, 1) < 1)
								{
									if (wordCountPerPara.ElementAtOrError(i + l) == figurePointsAndHeadingCase.ElementAtOrError(i))
									{
										if (firstWords.ElementAtOrError(i + l) == strFirstWord.ElementAtOrError(i))
										{
											foundMatches.SetElementAtOrError(i, expectedTypes.ElementAtOrError(i + l));
											skipDataPoints.SetElementAtOrError(i, abstractFlags.ElementAtOrError(i + l));
											newAdjustmentDataPoints.SetElementAtOrError(i, figurePoints.ElementAtOrError(i + l));
											newdataHeadingCase.SetElementAtOrError(i, simpleHeadingCase.ElementAtOrError(i + l));
											matchedParas.SetElementAtOrError(i + l, 1, i);
											break;
										}
									}
								}
							}
						}
					}
				}
			}


			// discard matches whose type does not fit the paragraph
			for (int i = 1; i <= paraCount; i++) // iterated through the test doc paras 
			{
				bool doContinue = true;
				// Each case states what a paragraph must be for its type to stand. For example, 9
				// and 32 need a non-blank table paragraph, 10 a non-blank one outside tables, 17 a
				// blank one, 35 a non-blank list paragraph, and codes above 100 any non-blank
				// paragraph. Unlisted codes up to 100 are kept.
				switch (foundMatches.ElementAtOrError(i))
				{
					case 6:
						if (listTypes.ElementAtOrError(i) == (int)WdListType.wdListBullet)
						{
						}
						else if (listTypes.ElementAtOrError(i) == 6)
						{
						}
						else
						{
							 doContinue = false;
						}

						break;
					case 7:
						if (isBlank.ElementAtOrError(i))
							doContinue = false;
						break;
					case 8:
						if (isBlank.ElementAtOrError(i))
							doContinue = false;
						break;
					case 9:
						if (tableCount.ElementAtOrError(i) == 0)
							doContinue = false;
						if (isBlank.ElementAtOrError(i))
							doContinue = false;
						break;
					case 10:
						if (tableCount.ElementAtOrError(i) > 0)
							doContinue = false;
						else if (isBlank.ElementAtOrError(i))
							doContinue = false;
						break;
					case 12:
						if (tableCount.ElementAtOrError(i) == 0)
							doContinue = false;
						break;
					case 17:
						if (!isBlank.ElementAtOrError(i))
							doContinue = false;
						break;
					case 31:
						if (tableCount.ElementAtOrError(i) == 0)
							doContinue = false;
						else if (listTypes.ElementAtOrError(i) == 0)
							doContinue = false;
						break;
					case 32:
						if (tableCount.ElementAtOrError(i) == 0)
							doContinue = false;
						else if (isBlank.ElementAtOrError(i))
							doContinue = false;
						break;
					case 33:
						if (tableCount.ElementAtOrError(i) == 0)
							doContinue = false;
						break;
					case 34:
						if (isBlank.ElementAtOrError(i))
							doContinue = false;
						break;
					case 35:
						if (listTypes.ElementAtOrError(i) == 0)
							doContinue = false;
						else if (isBlank.ElementAtOrError(i))
							doContinue = false;
						break;
					case 36:
					case 37:
					case 38:
					case 39:
					case 40:
					case 41:
						if (tableCount.ElementAtOrError(i) == 0)
							doContinue = false;
						break;
					default:
						if (foundMatches.ElementAtOrError(i) > 100)
						{
							if (isBlank.ElementAtOrError(i))
								doContinue = false;
						}
						break;
				}

				// A discarded match also clears its figure points and heading case, so no data for
				// the dropped type stays at that paragraph.
				if (!doContinue) // no match this iteration
				{
					foundMatches.SetElementAtOrError(i, 0);
					newAdjustmentDataPoints.SetElementAtOrError(i, 0);
					newdataHeadingCase.SetElementAtOrError(i, 0);
				}
			}


			// we have a list now attempt to gain missed data points within specific types
			for (int i = 1; i <= paraCount; i++) // iterated through the test doc paras 
			{
				// This pass fills untyped paragraphs from formatting. Blank ones outside tables
				// become 17, bullet lists become Bullet (overriding 17), and a table paragraph
				// whose two neighbours share a type takes that type.
				if (foundMatches.ElementAtOrError(i) < 1) // there is no match 
				{
					if (tableCount.ElementAtOrError(i) == 0)
					{
						if (isBlank.ElementAtOrError(i)) foundMatches.SetElementAtOrError(i, 17);
					}

					if (listTypes.ElementAtOrError(i) == (int)WdListType.wdListBullet) foundMatches.SetElementAtOrError(i, SectionParagraphTypes.Bullet);
					else if (listTypes.ElementAtOrError(i) == 6) foundMatches.SetElementAtOrError(i, SectionParagraphTypes.Bullet);

					if (foundMatches.ElementAtOrError(i) < 1)
					{
						if (tableCount.ElementAtOrError(i) > 0)
						{
							if (foundMatches.ElementAtOrError(i - 1) > 0)
							{
								if (foundMatches.ElementAtOrError(i - 1) == foundMatches.ElementAtOrError(i + 1)) foundMatches.SetElementAtOrError(i, foundMatches.ElementAtOrError(i - 1));
							}
						}
					}
				}
			}

			// Stores the freshly read word counts, first words and raw text in data; the type,
			// flag, figure point and heading arrays are stored by the later With.
			data = data.With(null, null, figurePointsAndHeadingCase.ToSeq(), null, null, strFirstWord.ToSeq(), actualText.ToSeq());

			// The final pass treats indices as aligned one for one and bridges short gaps. A run
			// of untyped positions that follows an agreeing position, and is followed by at least
			// five positions whose types equal the expected ones, takes the expected types. For
			// example, a gap at 10 to 11 with 12 to 16 agreeing gives j 12 and k 17, so 10 to 12
			// are filled.
			var findLength = Math.Min(foundMatches.Length, expectedTypes.Length);
			for (int i = 1; i < findLength; i++)
			{
				if (foundMatches.ElementAtOrError(i) == 0 && 
				    expectedTypes.ElementAtOrError(i) != 0 &&
				    foundMatches.ElementAtOrError(i - 1) == expectedTypes.ElementAtOrError(i - 1))
				{
					int j = i;
					
					// j ends at the first position past the gap.
					while (j < findLength &&
					       foundMatches.ElementAtOrError(j) == 0 &&
					       expectedTypes.ElementAtOrError(j) != 0)
					{
						j++;
					}

					int k = j;
					// Counts the agreeing positions after the gap, capped at six.
					while (k < findLength &&
					       foundMatches.ElementAtOrError(k) == expectedTypes.ElementAtOrError(k) &&
					       k < j + 6)
					{
						k++;
					}

					if (k >= j + 5)
					{
						for (; i <= j; i++)
						{
							foundMatches.SetElementAtOrError(i, expectedTypes.ElementAtOrError(i));
						}
					}
				}
			}

			// Set the updated values back

			data = data.With(
				foundMatches.ToSeq(),
				skipDataPoints.ToSeq(),
				null,
				newAdjustmentDataPoints.ToSeq(),
				newdataHeadingCase.ToSeq(),
				null,
				null);

			// Returns the adjusted data together with the sections, which now hold every
			// paragraph's bounds.
			return (data, sections);
		}		
	}
}
