/*
 * Holds the app's shared state as settable properties. These cover the current view, style,
 * gathered data, sections, selected checks and per-check data, plus the Word document and range
 * under test and arrays for counts and display. The constructor sets a starting state, and other
 * code assigns the document, range and arrays later.
 */
using System.Collections.Generic;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using Range = TorvoTor.PerfectIt.Interop.Word.Range;

namespace PerfectIt.Models
{
    public partial class AppModel
    {
        public AppModel()
        {
            // The model starts in the Loading view with no sections and no current check.
            CurrentView = PerfectIt.DataTypes.CurrentViews.Loading;
            // The starting style is created from the name in MyStyleName.
            CurrentStyle = StyleId.New(Helpers.StyleListHelper.MyStyleName);
            CurrentGatherData = new GatherData();
            Sections = SectionsData.Empty;
            CurrentCheck = CheckType.Empty;
            // The selected checks start as the default check list.
            SelectedChecks = CheckTypes.GetDefaultChecks();
            // Common check data is built from a TestData set to the single-file run type, then
            // converted to the model form.
            CommonCheckData = new TestData { CheckRunType = CheckRunTypes.SingleFile }.ToCommonCheckDataModel();
            // The dictionary starts empty rather than null, so lookups and additions work before
            // any check has stored data; keying by CheckId allows one entry per check.
            CheckData = new Dictionary<CheckId, CheckDataModel>();
        }

        public PerfectIt.DataTypes.CurrentViews CurrentView { get; set; }

        public StyleId CurrentStyle { get; set; }

        public GatherData CurrentGatherData { get; set; }
        
        public SectionsData Sections { get; set; }
        
        public CheckType CurrentCheck { get; set; }
        
        public List<CheckType> SelectedChecks { get; set; }
        
        public CommonCheckDataModel CommonCheckData { get; set; }
        
        public Dictionary<CheckId, CheckDataModel> CheckData { get; set; }
        
        public Document docTesting { get; set; }
        
        public Range docRange { get; set; }

        public bool cycleAllTests { get; set; }
        
        public bool blnSelectionSearch { get; set; }
        
        public int PointInFunctionOnScreen { get; set; }
        
        public string strStyleDescription { get; set; }
        
        public bool[] arrObjectsToDisplay { get; set; }
        
        public int[,] arrCountTotalLocations { get; set; }
        
        public int[,] arrCountFixedLocations { get; set; }

        public Range[] QuoteRangesToSkip { get; set; }
    }
}
