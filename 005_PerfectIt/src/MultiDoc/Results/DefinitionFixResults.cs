/*
 * Keeps the fix results of a document run grouped by check, with one list of DefinitionFixResult
 * for each check kind. Callers fetch the right list by passing a CheckType to GetCheckFixResults,
 * which looks up the property whose name equals the check's name. The lists are created once in
 * the constructor and can't be replaced from outside, so callers fill and read them in place.
 */
using System.Collections.Generic;

using TorvoTor.PerfectIt.DataTypes.Checks;

namespace PerfectIt.MultiDoc.Results
{
	public class DefinitionFixResults
	{

		/// <summary>
		/// Every list starts empty and non-null, so readers can count or enumerate any check's
		/// results without a null test.
		/// </summary>
		public DefinitionFixResults()
		{
			HyphenationSpaces = new List<DefinitionFixResult>();
			HyphenationWords = new List<DefinitionFixResult>();
			EnDashHyphens = new List<DefinitionFixResult>();
			EnDashSpaces = new List<DefinitionFixResult>();
			ConfusedWords = new List<DefinitionFixResult>();
			Wildcards = new List<DefinitionFixResult>();
			PreferredSpelling = new List<DefinitionFixResult>();
			IntlSpelling = new List<DefinitionFixResult>();
			Accents = new List<DefinitionFixResult>();
			NumCharacters = new List<DefinitionFixResult>();
			StylePoints = new List<DefinitionFixResult>();
			CommonTypos = new List<DefinitionFixResult>();
			WarningWords = new List<DefinitionFixResult>();
			Contractions = new List<DefinitionFixResult>();
			CompoundWords = new List<DefinitionFixResult>();
			Italics = new List<DefinitionFixResult>();
			Superscript = new List<DefinitionFixResult>();
			AbbrevInTwoForms = new List<DefinitionFixResult>();
			AbbrevWithTwoDefinitions = new List<DefinitionFixResult>();
			AbbrevUsedBeforeDefinition = new List<DefinitionFixResult>();
			AbbrevDefinedTwice = new List<DefinitionFixResult>();
			AbbrevWithoutDefinitions = new List<DefinitionFixResult>();
			AbbrevNotUsed = new List<DefinitionFixResult>();
			AbbrevUsedOnlyOnce = new List<DefinitionFixResult>();
			CapOfPhrases = new List<DefinitionFixResult>();
			CapOfHeadings = new List<DefinitionFixResult>();
			OxfordComma = new List<DefinitionFixResult>();
			OpenBrackets = new List<DefinitionFixResult>();
			BulletPuncWithinAList = new List<DefinitionFixResult>();
			PuncWithinANoList = new List<DefinitionFixResult>();
			BulletCapWithinAList = new List<DefinitionFixResult>();
			CapWithinANoList = new List<DefinitionFixResult>();
			TablePunc = new List<DefinitionFixResult>();
			CapInTbls = new List<DefinitionFixResult>();
			TableTitlesConsistency = new List<DefinitionFixResult>();
			TableBoxFigureOrder = new List<DefinitionFixResult>();
			TableTitlesMissing = new List<DefinitionFixResult>();
			EditorialComments = new List<DefinitionFixResult>();
		}


		/// <summary>
		/// Returns the list for a check by reflection, matching testType.Name.Value to a public
		/// property name with the case-sensitive default of GetProperty. For example, a check named
		/// "OxfordComma" yields the OxfordComma list, and items added to it stay in this object.
		/// </summary>
		public List<DefinitionFixResult> GetCheckFixResults(CheckType testType)
		{
			try
			{
				// When no property has that name, GetProperty returns null and the GetValue call
				// throws, which sends control to the catch below.
				return GetType().GetProperty(testType.Name.Value).GetValue(this, null) as List<DefinitionFixResult>;
			}
			catch
			{
				// Any failure, such as an unknown check name or a null testType, gives a fresh
				// empty list that is not stored. Anything added to that list is therefore lost,
				// and the same check reads as empty on the next call.
				return new List<DefinitionFixResult>();
			}
		}
		/// <summary>
		/// The names of the properties below are the keys GetCheckFixResults matches against check
		/// names. Renaming one makes its check fall back to an empty, unstored list.
		/// </summary>
		public List<DefinitionFixResult> HyphenationSpaces
		{
			get;
			// The private setter means only the constructor assigns these lists. Callers change
			// their contents, not the references.
			private set;
		}

		public List<DefinitionFixResult> HyphenationWords
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> EnDashHyphens
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> EnDashSpaces
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> ConfusedWords
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> Wildcards
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> PreferredSpelling
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> IntlSpelling
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> Accents
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> NumCharacters
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> StylePoints
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> CommonTypos
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> WarningWords
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> Contractions
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> CompoundWords
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> Italics
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> Superscript
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> AbbrevInTwoForms
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> AbbrevWithTwoDefinitions
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> AbbrevUsedBeforeDefinition
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> AbbrevDefinedTwice
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> AbbrevWithoutDefinitions
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> AbbrevNotUsed
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> AbbrevUsedOnlyOnce
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> CapOfPhrases
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> CapOfHeadings
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> OxfordComma
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> OpenBrackets
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> BulletPuncWithinAList
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> PuncWithinANoList
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> BulletCapWithinAList
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> CapWithinANoList
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> TablePunc
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> CapInTbls
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> TableTitlesConsistency
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> TableBoxFigureOrder
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> TableTitlesMissing
		{
			get;
			private set;
		}

		public List<DefinitionFixResult> EditorialComments
		{
			get;
			private set;
		}
	}
}
