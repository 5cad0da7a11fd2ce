/*
 * Holds the results of a multi-document run as one list of DefinitionTestResult per check, each
 * created once per instance and exposed by a read-only property. Callers either read a property
 * directly or pass a CheckType to GetCheckTestResults, which finds the matching property by
 * reflection from the check type's name. The lists are handed out by reference, so results are
 * gathered by adding to the returned list. Every caller that fetches the same check on the same
 * instance therefore sees the same list. Nothing here sorts, filters or limits the lists.
 */
using System.Collections.Generic;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace PerfectIt.MultiDoc.Results
{
    public class DefinitionTestResults
    {
        /// <summary>
        /// Each field is readonly, so the list created here is the one that the property and the
        /// reflection lookup return for the object's whole life; only its contents change.
        /// </summary>
        private readonly List<DefinitionTestResult> _HyphenationSpaces = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _HyphenationWords = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _EnDashHyphens = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _EnDashSpaces = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _ConfusedWords = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _Wildcards = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _PreferredSpelling = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _IntlSpelling = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _Accents = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _NumCharacters = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _StylePoints = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _CommonTypos = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _WarningWords = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _Contractions = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _CompoundWords = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _Italics = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _Superscript = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _AbbrevInTwoForms = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _AbbrevWithTwoDefinitions = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _AbbrevUsedBeforeDefinition = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _AbbrevDefinedTwice = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _AbbrevWithoutDefinitions = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _AbbrevNotUsed = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _AbbrevUsedOnlyOnce = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _CapOfPhrases = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _CapOfHeadings = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _OxfordComma = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _OpenBrackets = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _BulletPuncWithinAList = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _PuncWithinANoList = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _BulletCapWithinAList = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _CapWithinANoList = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _TablePunc = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _CapInTbls = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _TableTitlesConsistency = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _TableBoxFigureOrder = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _TableTitlesMissing = new List<DefinitionTestResult>();
        private readonly List<DefinitionTestResult> _EditorialComments = new List<DefinitionTestResult>();
        /// <summary>
        /// Shared by all instances; Enter is used in a using block, so whatever it returns is
        /// disposed when the method body ends, including on return or exception.
        /// </summary>
        private static readonly TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter logger = TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter.GetLogger(typeof(DefinitionTestResults));

        /// <summary>
        /// The lists are already built by the field initializers, which run before this body, so
        /// the constructor adds nothing beyond the logging scope.
        /// </summary>
        public DefinitionTestResults()
        {
            using (logger.Enter(LogTags.VerboseDiagnostic))
            {
            }
        }

        /// <summary>
        /// Looks up the public instance property whose name equals testType.Name.Value, matched
        /// case-sensitively on the runtime type, and returns its list. For example, a check type
        /// named OxfordComma yields the very list object held by the OxfordComma property, so items
        /// added through either path are kept together.
        /// </summary>
        public List<DefinitionTestResult> GetCheckTestResults(CheckType testType)
        {
            using (logger.Enter(LogTags.VerboseDiagnostic, testType))
            {
                // The whole lookup is wrapped so that any failure yields an empty list instead of
                // an exception reaching the caller.
                try
                {
                    // GetProperty returns null when no property has that name, and the GetValue
                    // call on it then throws. That case, like a null testType or Name, lands in
                    // the catch below.
                    return GetType().GetProperty(testType.Name.Value).GetValue(this, null) as List<DefinitionTestResult>;
                }
                catch
                {
                    // The fallback is a new empty list that is not stored anywhere. Results added
                    // to it for an unknown check name are lost, and a later call returns another
                    // empty list. Renaming a property away from its check type name silently
                    // routes that check here.
                    return new List<DefinitionTestResult>();
                }
            }
        }

        #region Public Properties

        /// <summary>
        /// Every property returns the live field list, not a copy, so callers may add, remove or
        /// clear results directly.
        /// </summary>
        public List<DefinitionTestResult> HyphenationSpaces
        {
            get { return _HyphenationSpaces; }
        }

        public List<DefinitionTestResult> HyphenationWords
        {
            get { return _HyphenationWords; }
        }

        public List<DefinitionTestResult> EnDashHyphens
        {
            get { return _EnDashHyphens; }
        }

        public List<DefinitionTestResult> EnDashSpaces
        {
            get { return _EnDashSpaces; }
        }

        public List<DefinitionTestResult> ConfusedWords
        {
            get { return _ConfusedWords; }
        }

        public List<DefinitionTestResult> Wildcards
        {
            get { return _Wildcards; }
        }

        public List<DefinitionTestResult> PreferredSpelling
        {
            get { return _PreferredSpelling; }
        }

        public List<DefinitionTestResult> IntlSpelling
        {
            get { return _IntlSpelling; }
        }

        public List<DefinitionTestResult> Accents
        {
            get { return _Accents; }
        }

        public List<DefinitionTestResult> NumCharacters
        {
            get { return _NumCharacters; }
        }

        public List<DefinitionTestResult> StylePoints
        {
            get { return _StylePoints; }
        }

        public List<DefinitionTestResult> CommonTypos
        {
            get { return _CommonTypos; }
        }

        public List<DefinitionTestResult> WarningWords
        {
            get { return _WarningWords; }
        }

        public List<DefinitionTestResult> Contractions
        {
            get { return _Contractions; }
        }

        public List<DefinitionTestResult> CompoundWords
        {
            get { return _CompoundWords; }
        }

        public List<DefinitionTestResult> Italics
        {
            get { return _Italics; }
        }

        public List<DefinitionTestResult> Superscript
        {
            get { return _Superscript; }
        }

        /// <summary>
        /// The abbreviation properties follow the same pattern; their names, like all others here,
        /// are the keys GetCheckTestResults matches against check type names.
        /// </summary>
        public List<DefinitionTestResult> AbbrevInTwoForms
        {
            get { return _AbbrevInTwoForms; }
        }

        public List<DefinitionTestResult> AbbrevWithTwoDefinitions
        {
            get { return _AbbrevWithTwoDefinitions; }
        }

        public List<DefinitionTestResult> AbbrevUsedBeforeDefinition
        {
            get { return _AbbrevUsedBeforeDefinition; }
        }

        public List<DefinitionTestResult> AbbrevDefinedTwice
        {
            get { return _AbbrevDefinedTwice; }
        }

        public List<DefinitionTestResult> AbbrevWithoutDefinitions
        {
            get { return _AbbrevWithoutDefinitions; }
        }

        public List<DefinitionTestResult> AbbrevNotUsed
        {
            get { return _AbbrevNotUsed; }
        }

        public List<DefinitionTestResult> AbbrevUsedOnlyOnce
        {
            get { return _AbbrevUsedOnlyOnce; }
        }

        public List<DefinitionTestResult> CapOfPhrases
        {
            get { return _CapOfPhrases; }
        }

        public List<DefinitionTestResult> CapOfHeadings
        {
            get { return _CapOfHeadings; }
        }

        public List<DefinitionTestResult> OxfordComma
        {
            get { return _OxfordComma; }
        }

        public List<DefinitionTestResult> OpenBrackets
        {
            get { return _OpenBrackets; }
        }

        public List<DefinitionTestResult> BulletPuncWithinAList
        {
            get { return _BulletPuncWithinAList; }
        }

        public List<DefinitionTestResult> PuncWithinANoList
        {
            get { return _PuncWithinANoList; }
        }

        public List<DefinitionTestResult> BulletCapWithinAList
        {
            get { return _BulletCapWithinAList; }
        }

        public List<DefinitionTestResult> CapWithinANoList
        {
            get { return _CapWithinANoList; }
        }

        public List<DefinitionTestResult> TablePunc
        {
            get { return _TablePunc; }
        }

        public List<DefinitionTestResult> CapInTbls
        {
            get { return _CapInTbls; }
        }

        public List<DefinitionTestResult> TableTitlesConsistency
        {
            get { return _TableTitlesConsistency; }
        }

        public List<DefinitionTestResult> TableBoxFigureOrder
        {
            get { return _TableBoxFigureOrder; }
        }

        public List<DefinitionTestResult> TableTitlesMissing
        {
            get { return _TableTitlesMissing; }
        }

        /// <summary>
        /// Last of the per-check lists. A new check needs both a field and a property here, with
        /// the property named exactly like its check type, or lookups for it fall back to an empty
        /// list.
        /// </summary>
        public List<DefinitionTestResult> EditorialComments
        {
            get { return _EditorialComments; }
        }

        #endregion
    }
}
