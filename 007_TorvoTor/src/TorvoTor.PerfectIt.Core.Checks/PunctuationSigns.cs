using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.Checks
{
    /// <summary>
    /// Smallest declaration the style upgrade needs (owned by the check-engine part): the
    /// punctuation signs a check's bespoke options name.
    /// </summary>
    public class PunctuationSigns
    {
        private static readonly string[] Signs = { "Full stop", "Comma", "Colon", "Semicolon", "Question mark", "Exclamation mark" };

        /// <summary>The bespoke options of the check: one per punctuation sign, from the given one on.</summary>
        public string[] BespokeOptions(int checkId, int first) =>
            first <= 0 ? (string[])Signs.Clone() : System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(Signs, first));

        public string[] BespokeOptions(CheckId checkId, int first) => BespokeOptions(checkId.ToInt(), first);
    }
}
