using System;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Styles.DataTypes;

namespace TorvoTor.PerfectIt.Styles.Helpers
{
    /// <summary>
    /// The instructions a style gives with the issues its own terms find.
    /// </summary>
    public static class StyleInstructionsHelper
    {
        /// <summary>
        /// The instructions of the style rule that the result group at <paramref name="point"/>
        /// came from; a group the check found by itself has none.
        /// </summary>
        public static StyleInstructions GetCheckStyleInstructions(CheckType checkType, string[,] resultsString, int[,] resultsCount, int point)
        {
            if (checkType == null || resultsString == null || resultsCount == null || point < 0 ||
                point >= Math.Min(resultsString.GetLength(0), resultsCount.GetLength(0)) ||
                resultsString.GetLength(1) <= 3 || resultsCount.GetLength(1) <= 2 ||
                resultsCount[point, 2] != StyleTermChecks.StyleTermCode)
            {
                return StyleInstructions.Empty;
            }

            return StyleInstructions.New(resultsString[point, 3]);
        }

        /// <summary>
        /// Splits off whether the instructions stop the whole group being fixed at once: a style
        /// rule that carries instructions overrides the usual fix, so each issue is fixed on its own.
        /// </summary>
        public static (StyleInstructions Instructions, bool NoFixAll) RemoveNoFixAll(this StyleInstructions instructions) =>
            (instructions ?? StyleInstructions.Empty, !string.IsNullOrWhiteSpace(instructions?.Value));
    }
}
