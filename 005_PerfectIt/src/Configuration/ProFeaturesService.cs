/*
 * Describes the full feature set offered to the rest of the program through IFeaturesService: the
 * application name, the check types, tasks, reports and option categories that may be used, and
 * the feature flags. The two hand-built lists are created on first read and cached in private
 * fields, so each later read returns the same list instance. The other members return shared
 * collections or constants.
 */
namespace PerfectIt.Configuration
{
    using TorvoTor.PerfectIt.Core;
    using TorvoTor.PerfectIt.Core.DataTypes.Options;
    using TorvoTor.PerfectIt.Core.DataTypes.Reports;
    using TorvoTor.PerfectIt.DataTypes.Checks;
    using TorvoTor.PerfectIt.DataTypes.Reports;
    using TorvoTor.PerfectIt.DataTypes.Tasks;
    using System.Collections.Generic;
    using Core = TorvoTor.PerfectIt.Core.Checks.Configuration.CheckTypes;

    public class ProFeaturesService : IFeaturesService
    {
        private List<CheckType> availableTests;

        private List<OptionCategoryType> availableOptions;

        public ProFeaturesService()
        {
        }

        public string ApplicationName => "PerfectIt";

        public bool IncludeEditorialCommentsRegex => false;

        /// <summary>
        /// The ?? assignment builds the list only while the field is still null. Every later read
        /// returns that same instance, so a caller that changes the returned list changes what all
        /// later readers see.
        /// </summary>
        public List<CheckType> AvailableTests => availableTests ?? (availableTests = new List<CheckType>
        {
            Core.HyphenationSpaces,
            Core.HyphenationWords,
            Core.EnDashHyphens,
            Core.EnDashSpaces,
            Core.ConfusedWords,
            Core.Wildcards,
            Core.PreferredSpelling,
            Core.IntlSpelling,
            Core.Accents,
            Core.NumCharacters,
            Core.StylePoints,
            Core.CommonTypos,
            Core.WarningWords,
            Core.Contractions,
            Core.CompoundWords,
            Core.Italics,
            Core.AbbrevInTwoForms,
            Core.AbbrevWithTwoDefinitions,
            Core.AbbrevUsedBeforeDefinition,
            Core.AbbrevDefinedTwice,
            Core.AbbrevWithoutDefinitions,
            Core.AbbrevNotUsed,
            Core.AbbrevUsedOnlyOnce,
            Core.CapOfPhrases,
            Core.CapOfHeadings,
            Core.OxfordComma,
            Core.OpenBrackets,
            Core.Superscript,
            Core.BulletPuncWithinAList,
            Core.PuncWithinANoList,
            Core.BulletCapWithinAList,
            Core.CapWithinANoList,
            Core.TablePunc,
            Core.CapInTbls,
            Core.TableTitlesConsistency,
            Core.TableBoxFigureOrder,
            Core.TableTitlesMissing,
            Core.EditorialComments
        });

        public List<TaskType> AvailableAdditionalTasks => TaskTypes.All;

        public List<ReportType> AvailableReports => ReportTypes.All;

        /// <summary>
        /// Cached the same way as AvailableTests: these three option categories are built once and
        /// then shared.
        /// </summary>
        public List<OptionCategoryType> AvailableOptions => availableOptions ?? (availableOptions = new List<OptionCategoryType>
        {
            OptionCategoryTypes.Tests,
            OptionCategoryTypes.Sections,
            OptionCategoryTypes.Styles
        });

        public FeatureFlags AvailableFeatures => FeatureFlags.All;

        public int MaxSearchResultsCount => -1;
    }
}
