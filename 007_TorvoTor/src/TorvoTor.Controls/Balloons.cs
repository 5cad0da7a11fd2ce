using System;

namespace TorvoTor.Controls
{
    /// <summary>
    /// The one-time help balloons of the task pane: a title and a text for each purpose, and
    /// whether it has been shown in this session.
    /// </summary>
    public class Balloons
    {
        /// <summary>What a balloon explains; the value indexes the arrays of <see cref="Balloons"/>.</summary>
        public enum BalloonPurpose
        {
            LearnWithComments = 0,
            LearnWithColumns,
            TheFixTypeOfReferenceMatching,
            LearnWithBracketsMultipleAttempts,
            LearnButtonToSelectScope,
            FixButton,
            LearnWithDefinedTerms,
            PreferOtherOption,
            Abbreviations,
            NavigateResults,
            Contractions,
            BalloonDiscoverLegalStyle,
            BalloonForSwitchToLegalStyle
        }

        private static readonly int Count = Enum.GetValues(typeof(BalloonPurpose)).Length;

        /// <summary>Whether each balloon has been shown; none at first.</summary>
        public bool[] BalloonsShown { get; } = new bool[Count];

        /// <summary>The title of each balloon.</summary>
        public string[] arrBalloonTitles { get; } = new string[Count];

        /// <summary>The text of each balloon.</summary>
        public string[] arrBalloonText { get; } = new string[Count];

        public Balloons()
        {
            Set(BalloonPurpose.LearnWithComments, "Comments",
                "Click here to see the issues as comments in the document.");
            Set(BalloonPurpose.LearnWithColumns, "Results",
                "Each line lists a term found and how often it appears. Select one to see where it is.");
            Set(BalloonPurpose.TheFixTypeOfReferenceMatching, "Fix options",
                "Choose which form the other occurrences are changed to.");
            Set(BalloonPurpose.LearnWithBracketsMultipleAttempts, "Brackets",
                "Select a line to see the bracket or quote that has no partner.");
            Set(BalloonPurpose.LearnButtonToSelectScope, "Choose checks",
                "Use this button to choose another check or group of checks.");
            Set(BalloonPurpose.FixButton, "Fix",
                "Click Fix to change the text in the document to the selected form.");
            Set(BalloonPurpose.LearnWithDefinedTerms, "Defined terms",
                "Click Fix to use the defined form of the term here.");
            Set(BalloonPurpose.PreferOtherOption, "Preferred form",
                "Choose the other option to prefer that form instead.");
            Set(BalloonPurpose.Abbreviations, "Abbreviations",
                "Abbreviations are checked for being defined once and used after their definition.");
            Set(BalloonPurpose.NavigateResults, "Move between results",
                "Use Next and Previous to move through the locations of each result.");
            Set(BalloonPurpose.Contractions, "Contractions",
                "These contractions may be out of place in formal writing.");
            Set(BalloonPurpose.BalloonDiscoverLegalStyle, "Legal style",
                "A style for legal documents is available from the style list.");
            Set(BalloonPurpose.BalloonForSwitchToLegalStyle, "Legal document",
                "This looks like a legal document. Switch to the legal style for checks suited to it.");
        }

        private void Set(BalloonPurpose purpose, string title, string text)
        {
            arrBalloonTitles[(int)purpose] = title;
            arrBalloonText[(int)purpose] = text;
        }
    }
}
