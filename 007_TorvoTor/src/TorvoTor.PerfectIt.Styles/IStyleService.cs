using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

namespace TorvoTor.PerfectIt.Styles
{
    /// <summary>
    /// The style library: finds styles, lists the ones a licence may use, and changes styles
    /// through commands that the repository keeps.
    /// </summary>
    public interface IStyleService
    {
        /// <summary>
        /// The style with the id; an id of edition 0 finds the latest edition of the name.
        /// </summary>
        Option<StyleDefinition> GetStyle(StyleId styleId);

        /// <summary><see cref="GetStyle"/> with a failure naming a missing style.</summary>
        Either<Failure, StyleDefinition> GetStyleAsEither(StyleId styleId);

        /// <summary>
        /// The styles the licence's unlocks allow, sorted by name. Without
        /// <paramref name="includeAllEditions"/> only the latest edition of each name is listed;
        /// without <paramref name="includeCustomStyles"/> only built-in styles are.
        /// </summary>
        Lst<StyleId> GetAvailableStyles(StyleLocks unlocks, bool includeAllEditions, bool includeCustomStyles);

        /// <summary>The styles the licence's unlocks do not allow (same filters as <see cref="GetAvailableStyles"/>).</summary>
        Lst<StyleId> GetUnavailableStyles(StyleLocks unlocks, bool includeAllEditions, bool includeCustomStyles);

        /// <summary>The built-in styles (latest editions only unless <paramref name="includeAllEditions"/>).</summary>
        Lst<StyleId> GetBuiltInStyles(bool includeAllEditions);

        /// <summary>A style and the style it was made from, if any.</summary>
        Either<Failure, (StyleDefinition, Option<StyleDefinition>)> GetChildAndParentStyles(StyleId styleId);

        Option<StyleResults> GetStyleResultsForCheck(StyleId styleId, CheckType checkType);

        Either<Failure, CheckResultsInclusion> GetCheckResultsInclusion(StyleId styleId, CheckType checkType);

        bool GetCurrentStyleIgnoreFootnotes(StyleId styleId);

        /// <summary>True when the style may not be edited in place (or does not exist).</summary>
        bool IsCurrentStyleReadOnly(StyleId styleId);

        /// <summary>Runs one command and keeps its result.</summary>
        Either<Failure, StyleDefinition> ProcessCommand(StyleCommand command);

        /// <summary>Runs the commands in order, stopping at the first failure.</summary>
        Either<Failure, Lst<StyleDefinition>> ApplyCommands(Lst<StyleCommand> commands);

        /// <summary>
        /// Applies the style patches (style files) in the folder to the built-in styles they
        /// name. A missing folder changes nothing.
        /// </summary>
        Either<Failure, IStyleService> ApplyPatchesInDirectory(string directory);

        /// <summary>The current style's rules for the check as CSV text (one line per choice).</summary>
        Either<Failure, string> PrepareStyleExportAsCsv(CheckType checkType);

        /// <summary>Reads the library again from the repository.</summary>
        void RebuildCache();

        StyleCommand NewCreateStyleCommand(StyleDefinition style);

        StyleCommand NewReplaceStyleCommand(StyleDefinition style);

        StyleCommand NewCopyStyleCommand(StyleId source, StyleId target);

        StyleCommand NewRenameStyleCommand(StyleId source, StyleId target);

        StyleCommand NewDeleteStyleCommand(StyleId styleId);

        StyleCommand NewCreateStyleChoiceCommand(StyleChoiceGroup group, StyleId styleId, CheckId checkId, SearchTerm find,
            ReplaceTerm replace, StyleInstructions instructions, bool matchCase, bool matchWildcards, bool neverFind,
            StyleAnnotations annotations);

        StyleCommand NewUpdateStyleOptionCommand(StyleId styleId, CheckId checkId, StyleKey key, string value,
            StyleInstructions instructions, StyleAnnotations annotations, int uniqueId);

        StyleCommand NewUpdateStyleCustomOptionCommand(StyleId styleId, CheckId checkId, StyleKey key, string value,
            StyleInstructions instructions, StyleAnnotations annotations, int uniqueId);
    }
}
