using System;
using System.Collections.Generic;
using System.Linq;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace PerfectIt.Models
{
    /// <summary>
    /// Helpers that move check results between the app model's per-check dictionary, the shared
    /// common model and the TestData passed into a check run.
    /// </summary>
    public static class AppModelExtensions
    {
        static LoggerAdapter LOG = LogManagerAdapter.GetLogger(typeof(AppModelExtensions));

        #region 'current' data models

        /// <summary>
        /// Get the models for the current check from the app model, creating it if necessary
        /// </summary>
        public static CheckDataModel GetCurrentCheckDataModel(this AppModel model)
        {
            // ensure an empty model if needed - shouldn't happen, but makes logic in caller simpler
            if (!model.CheckData.ContainsKey(model.CurrentCheck.Id))
            {
                // Adding an empty model here means callers never need a null check, and the new
                // entry stays in the dictionary so later edits to it are kept.
                model.CheckData.Add(model.CurrentCheck.Id, new CheckDataModel());
            }

            // Returns the stored instance itself, so changes the caller makes to it persist
            // without writing it back.
            return model.CheckData[model.CurrentCheck.Id];
        }

        /// <summary>
        /// Gets the test data models for the current check by combining the check specific model with the common model
        /// </summary>
        public static TestData GetCurrentCheckData(this AppModel model)
        {
            // The combined TestData is a new object on each call, so setting its properties does
            // not update the stored models; use UpdateFromTestData or ToCommonCheckDataModel to
            // save results.
            var td = model.GetCurrentCheckDataModel().ToTestData(model.CommonCheckData);

            return td;
        }

        /// <summary>
        /// Gets the fix data relevant to the current check
        /// </summary>
        public static FixData GetCurrentFixData(this AppModel model)
        {
            // Comes from the per-check model, so switching CurrentCheck gives a different FixData;
            // it is never null for a model created by the constructor unless set to null later.
            return model.GetCurrentCheckDataModel().FixData;
        }
        #endregion

        /// <summary>
        /// replaces the existing data model in the dictionary with the new one, or adds it if there isn't existing one
        /// </summary>
        public static Dictionary<CheckId, CheckDataModel> AddOrUpdate(this Dictionary<CheckId, CheckDataModel> checkData, CheckId key, CheckDataModel value)
        {
            // Replaces the whole value rather than merging, so any FixData or Range arrays on the
            // old model are dropped.
            if (checkData.ContainsKey(key))
            {
                checkData[key] = value;
            }
            else
            {
                checkData.Add(key, value);
            }

            // Returns the same dictionary so calls can be chained.
            return checkData;
        }

        /// <summary>
        /// Create a check data model from test data
        /// </summary>
        public static CheckDataModel ToCheckDataModel(this TestData data)
        {
            var ret = new CheckDataModel();

            // The fresh model keeps its new FixData because UpdateFromTestData never touches
            // FixData.
            return ret.UpdateFromTestData(data);
        }

        /// <summary>
        /// Update the check data model from test data
        /// </summary>
        public static CheckDataModel UpdateFromTestData(this CheckDataModel model, TestData data)
        {
            // Copies only the per-check fields; FixData, CheckRunType and the Range arrays on the
            // model are left as they were. Arrays are assigned by reference, so model and data
            // share them afterwards.
            model.TestType = data.TestType;
            model.docTextForRegex = data.docTextForRegex;
            model.logOfFix = data.logOfFix;
            model.arrReverseListBoxCurrentText = data.arrReverseListBoxCurrentText;
            model.arrMainListBoxCurrentText = data.arrMainListBoxCurrentText;
            model.arrExtraCountResults = data.arrExtraCountResults;
            model.arrResultsCount = data.arrResultsCount;
            model.arrResultsString = data.arrResultsString;
            model.ErrorLog = data.ErrorLog;
            model.RegexPattern = data.RegexPattern;
            model.HitError = data.HitError;
            model.arrCommentText = data.arrCommentText;
            model.arrMainFixWords = data.arrMainFixWords;
            model.arrCountResultsForTable = data.arrCountResultsForTable;
            model.arrStringResultsForTable = data.arrStringResultsForTable;
            model.StyleResults = data.StyleResults;
            model.AppType = data.AppType;

            return model;
        }

        /// <summary>
        /// Create a common check data model from test data
        /// </summary>
        public static CommonCheckDataModel ToCommonCheckDataModel(this TestData data)
        {
            // Takes only the fields shared across checks; the per-check fields in data are
            // ignored.
            var ret = new CommonCheckDataModel
            {
                arrTestsPassed = data.arrTestsPassed,
                cycleAllTests = data.cycleAllTests,
                strPhrasesInCaps = data.strPhrasesInCaps,
                strDefinedPhrases = data.strDefinedPhrases,
                arrAcronymDefinitions = data.arrAcronymDefinitions,
                ListOfAllAcronyms = data.ListOfAllAcronyms,
                inAspose = data.inAspose,
                arrHyphenMatches = data.arrHyphenMatches,
                Sentences = data.Sentences,
                preventDuplicates = data.preventDuplicates,
                CheckRunType = data.CheckRunType,
            };

            return ret;
        }

        /// <summary>
        /// Convert the check and common data models to test data
        /// </summary>
        public static TestData ToTestData(this CheckDataModel data, CommonCheckDataModel commonData)
        {
            // Any field added to TestData must be added here and in one of the two To...Model
            // methods, or it is lost on the round trip.
            var ret = new TestData
            {
                TestType = data.TestType,
                docTextForRegex = data.docTextForRegex,
                logOfFix = data.logOfFix,
                arrReverseListBoxCurrentText = data.arrReverseListBoxCurrentText,
                arrMainListBoxCurrentText = data.arrMainListBoxCurrentText,
                arrExtraCountResults = data.arrExtraCountResults,
                arrResultsCount = data.arrResultsCount,
                arrResultsString = data.arrResultsString,
                ErrorLog = data.ErrorLog,
                RegexPattern = data.RegexPattern,
                HitError = data.HitError,
                arrCommentText = data.arrCommentText,
                arrMainFixWords = data.arrMainFixWords,
                arrCountResultsForTable = data.arrCountResultsForTable,
                arrStringResultsForTable = data.arrStringResultsForTable,
                StyleResults = data.StyleResults,
                AppType = data.AppType,
                arrTestsPassed = commonData.arrTestsPassed,
                cycleAllTests = commonData.cycleAllTests,
                strPhrasesInCaps = commonData.strPhrasesInCaps,
                strDefinedPhrases = commonData.strDefinedPhrases,
                arrAcronymDefinitions = commonData.arrAcronymDefinitions,
                ListOfAllAcronyms = commonData.ListOfAllAcronyms,
                inAspose = commonData.inAspose,
                arrHyphenMatches = commonData.arrHyphenMatches,
                Sentences = commonData.Sentences,
                preventDuplicates = commonData.preventDuplicates,
                CheckRunType = commonData.CheckRunType,
            };

            return ret;
        }

        /// <summary>
        /// Create a test data model from common data, with fresh check data
        /// </summary>
        public static TestData ToTestData(this CommonCheckDataModel commonData, string docTextForRegex, CheckType currentCheck)
        {
            // Only the check type and document text are set from arguments; every other per-check
            // field keeps its TestData default, giving a check a clean start.
            var ret = new TestData
            {
                TestType = currentCheck,
                docTextForRegex = docTextForRegex,
                arrTestsPassed = commonData.arrTestsPassed,
                cycleAllTests = commonData.cycleAllTests,
                strPhrasesInCaps = commonData.strPhrasesInCaps,
                strDefinedPhrases = commonData.strDefinedPhrases,
                arrAcronymDefinitions = commonData.arrAcronymDefinitions,
                ListOfAllAcronyms = commonData.ListOfAllAcronyms,
                inAspose = commonData.inAspose,
                arrHyphenMatches = commonData.arrHyphenMatches,
                Sentences = commonData.Sentences,
                preventDuplicates = commonData.preventDuplicates,
                CheckRunType = commonData.CheckRunType,
            };

            return ret;
        }

        /// <summary>
        /// Clear all relevant data from the app model - used when changing document open, or switching way of using app
        /// </summary>
        public static AppModel ResetDocumentData(this AppModel model)
        {
            // Each part is replaced with a new or empty value rather than cleared in place, so
            // anything still holding the old objects does not see the reset.
            model.CurrentGatherData = new GatherData();
            model.Sections = SectionsData.Empty;
            model.CurrentCheck = CheckType.Empty;
            // Run type is set to SingleFile on reset; the other common fields take their TestData
            // defaults.
            model.CommonCheckData = new TestData{ CheckRunType = CheckRunTypes.SingleFile }.ToCommonCheckDataModel();
            // A new dictionary drops every per-check result, including FixData, for the previous
            // document.
            model.CheckData = new Dictionary<CheckId, CheckDataModel>();

            return model;
        }
    }
}
