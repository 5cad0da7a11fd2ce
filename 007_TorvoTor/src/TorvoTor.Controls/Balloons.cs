using System;

namespace TorvoTor.Controls
{
    /// <summary>
    /// The one-time help balloons of the task pane: a title and a text for each purpose, and
    /// whether it has been shown in this session. A balloon is as wide as its longest line, so the
    /// texts come in lines short enough for the task pane.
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

            // The names the pane's callers give the same balloons: the pane shows each value beside
            // its control (start pane for the legal style, fix options, result summary, navigation).
            PreferOtherOption = TheFixTypeOfReferenceMatching,
            Abbreviations = LearnWithColumns,
            NavigateResults = LearnButtonToSelectScope,
            Contractions = LearnWithBracketsMultipleAttempts,
            BalloonDiscoverLegalStyle = FixButton,
            BalloonForSwitchToLegalStyle = LearnWithDefinedTerms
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
            Set(BalloonPurpose.PreferOtherOption, "Preferred form",
                "Choose the other option to prefer that form instead.");
            Set(BalloonPurpose.Abbreviations, "Abbreviations",
                "Abbreviations are checked for being defined once and used after their definition.");
            Set(BalloonPurpose.NavigateResults, "Move between results",
                "Use Next and Previous to move through the locations of each result.");
            Set(BalloonPurpose.Contractions, "Contractions",
                "These contractions may be out of place in formal writing.");
            Set(BalloonPurpose.BalloonDiscoverLegalStyle, "Legal style",
                "A style for legal documents is\navailable from the style list.");
            Set(BalloonPurpose.BalloonForSwitchToLegalStyle, "Legal document",
                "This looks like a legal document.\nSwitch to the legal style for\nchecks suited to it.");
        }

        private void Set(BalloonPurpose purpose, string title, string text)
        {
            arrBalloonTitles[(int)purpose] = title;
            arrBalloonText[(int)purpose] = text;
        }
    }
}
