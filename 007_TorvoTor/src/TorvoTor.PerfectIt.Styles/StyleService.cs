/*
 * Keeps all styles in a list read from the repository at construction and on RebuildCache, and
 * answers every lookup from that list. Changes go through ProcessCommand under one lock. It
 * applies a command against the current styles, deletes and saves in the repository, and only then
 * updates the list in Keep. The New...Command methods build commands owned by this service.
 */
using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using TorvoTor.PerfectIt.Styles.Database.PerfectIt5;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt5;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles
{
    /// <summary>
    /// The style library over a <see cref="IStyleRepository"/>. The styles are read once and kept
    /// in memory; every command is written to the repository before the memory copy changes.
    /// </summary>
    public class StyleService : IStyleService
    {
        private static readonly LoggerAdapter Log = LogManagerAdapter.GetLogger(typeof(StyleService));

        private readonly IStyleRepository repository;

        /// <summary>
        /// Guards the styles field. Readers take the lock only to fetch the immutable list, so they
        /// keep a consistent snapshot while commands replace the field.
        /// </summary>
        private readonly object sync = new object();

        private Lst<StyleDefinition> styles;

        public StyleService(IStyleRepository repository)
        {
            this.repository = repository;
            RebuildCache();
        }

        public void RebuildCache()
        {
            lock (sync)
            {
                // A failing repository is only logged, and the service then holds no styles rather
                // than failing its constructor.
                styles = repository.GetStyles().IfLeft(f =>
                {
                    Log.TraceError(new { failure = f.Message });
                    return Lst<StyleDefinition>.Empty;
                });
            }
        }

        public Lst<StyleDefinition> GetAllStyles()
        {
            lock (sync) return styles;
        }

        public Option<StyleDefinition> GetStyle(StyleId styleId)
        {
            if (styleId == null)
                return None;
            var all = GetAllStyles();
            // A non-zero edition needs an exact id match. Otherwise the name is compared ignoring
            // case: with editions 1 and 3 of "UK" stored, ("uk", 0) gives edition 3.
            if (styleId.Edition != 0)
                return all.Find(s => s.Id == styleId);
            // An id without an edition (as the preferences keep it) means the latest edition.
            return all.Filter(s => string.Equals(s.Id.Name, styleId.Name, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(s => s.Id.Edition)
                .HeadOrNone();
        }

        public Either<Failure, StyleDefinition> GetStyleAsEither(StyleId styleId) =>
            GetStyle(styleId).ToEither(() => Failure.New($"The style '{styleId?.Name}' does not exist.", FailureType.UserError));

        public Lst<StyleId> GetAvailableStyles(StyleLocks unlocks, bool includeAllEditions, bool includeCustomStyles) =>
            Select(s => s.GlobalSettings.IsUnlocked(unlocks), includeAllEditions, includeCustomStyles);

        public Lst<StyleId> GetUnavailableStyles(StyleLocks unlocks, bool includeAllEditions, bool includeCustomStyles) =>
            Select(s => !s.GlobalSettings.IsUnlocked(unlocks), includeAllEditions, includeCustomStyles);

        public Lst<StyleId> GetBuiltInStyles(bool includeAllEditions) =>
            Select(s => s.IsBuiltIn, includeAllEditions, true);

        private Lst<StyleId> Select(Func<StyleDefinition, bool> filter, bool includeAllEditions, bool includeCustomStyles)
        {
            // Custom styles, meaning those not built in, are dropped unless asked for.
            var chosen = GetAllStyles().Filter(s => includeCustomStyles || s.IsBuiltIn);
            // A style is kept only when no other chosen style has the same name and a higher
            // edition; names are compared case-sensitively here, unlike in GetStyle. From A1, A2
            // and B1 it keeps A2 and B1. This runs before the availability filter, so a name whose
            // latest edition is locked is missing from GetAvailableStyles even if an older edition
            // is unlocked.
            if (!includeAllEditions)
                chosen = chosen.Filter(s => !chosen.Exists(o => o.Id.Name == s.Id.Name && o.Id.Edition > s.Id.Edition));
            return chosen.Filter(filter).Map(s => s.Id).OrderBy(id => id).Freeze();
        }

        /// <summary>
        /// The child must exist, but a missing parent gives None rather than a failure.
        /// </summary>
        public Either<Failure, (StyleDefinition, Option<StyleDefinition>)> GetChildAndParentStyles(StyleId styleId) =>
            GetStyleAsEither(styleId).Map(s => (s, s.ParentId.Bind(GetStyle)));

        public Option<StyleResults> GetStyleResultsForCheck(StyleId styleId, CheckType checkType) =>
            GetStyle(styleId).Bind(s => s.GetStyleResultsForCheck(checkType));

        /// <summary>
        /// A missing style is a failure, but a style with no rule for the check counts as Include.
        /// </summary>
        public Either<Failure, CheckResultsInclusion> GetCheckResultsInclusion(StyleId styleId, CheckType checkType) =>
            GetStyleAsEither(styleId).Map(s => s.Rules.Find(checkType.Id).Map(r => r.Inclusion).IfNone(CheckResultsInclusion.Include));

        public bool GetCurrentStyleIgnoreFootnotes(StyleId styleId) =>
            GetStyle(styleId).Map(s => s.GlobalSettings.GetIgnoreFootnotes()).IfNone(false);

        /// <summary>
        /// Built-in styles count as read-only, and so does an unknown style.
        /// </summary>
        public bool IsCurrentStyleReadOnly(StyleId styleId) =>
            GetStyle(styleId).Map(s => s.IsReadOnly || s.IsBuiltIn).IfNone(true);

        public Either<Failure, StyleDefinition> ProcessCommand(StyleCommand command)
        {
            lock (sync)
            {
                try
                {
                    // Apply calls GetStyle, which takes the same lock again. C# locks are
                    // re-entrant on one thread, so this does not block.
                    var result = command.Apply(GetStyle);
                    // The removed id is deleted unless it is the result's own id and the result is
                    // kept; in that case the save below overwrites it. Deletion runs before the
                    // save, and the memory list changes in Keep only after both succeed.
                    return result.Bind(style =>
                        from removed in command.Removes.Match(
                            id => id != style.Id || !command.KeepsResult ? repository.Delete(command.GetType().Name, id) : unit,
                            () => Right<Failure, Unit>(unit))
                        from saved in command.KeepsResult ? repository.Save(command.GetType().Name, style) : unit
                        select Keep(command, style));
                }
                catch (Exception ex)
                {
                    Log.TraceError(new { ex });
                    return Failure.New(ex);
                }
            }
        }

        /// <summary>
        /// Runs inside ProcessCommand's lock. It drops any style with the result's id or the
        /// removed id, then appends the result when kept, so a changed style moves to the end of
        /// the list.
        /// </summary>
        private StyleDefinition Keep(StyleCommand command, StyleDefinition style)
        {
            var kept = styles.Filter(s => s.Id != style.Id);
            command.Removes.IfSome(id => kept = kept.Filter(s => s.Id != id));
            styles = command.KeepsResult ? kept.Add(style) : kept;
            return style;
        }

        /// <summary>
        /// Each command takes the lock on its own, and the first failure stops the rest. Commands
        /// already processed stay applied.
        /// </summary>
        public Either<Failure, Lst<StyleDefinition>> ApplyCommands(Lst<StyleCommand> commands) =>
            commands.Fold(
                Right<Failure, Lst<StyleDefinition>>(Lst<StyleDefinition>.Empty),
                (acc, command) => acc.Bind(done => ProcessCommand(command).Map(done.Add)));

        public Either<Failure, IStyleService> ApplyPatchesInDirectory(string directory)
        {
            // A missing directory is not an error, and the service is returned unchanged.
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                return this;
            try
            {
                // Freeze reads every file inside the try before any command runs, so one
                // unreadable or malformed file fails the call with nothing applied. Only top-level
                // .xml files are read, in ordinal order, and patches that are not built-in styles
                // are skipped.
                var patches = Directory.GetFiles(directory, "*.xml")
                    .OrderBy(f => f, StringComparer.Ordinal)
                    .Select(f => StyleXmlConverter.FromXml(XElement.Load(f)))
                    .Where(p => p.IsBuiltIn)
                    .Select(p => (StyleCommand)new ReplaceStyleCommand(p))
                    .Freeze();
                return ApplyCommands(patches).Map(_ => (IStyleService)this);
            }
            catch (Exception ex)
            {
                return Failure.New(ex);
            }
        }

        public Either<Failure, string> PrepareStyleExportAsCsv(CheckType checkType)
        {
            if (checkType?.Id == null)
                return Failure.New("No check to export.", FailureType.UserError);
            var csv = new StringBuilder();
            csv.AppendLine("Style,CheckId,Find,Replace,MatchCase,NeverFind");
            // Writes one row per choice of each style that has a rule for the check. The booleans
            // are written with ToString, giving True or False.
            foreach (var style in GetAllStyles())
                foreach (var choice in style.Rules.Find(checkType.Id).Map(r => r.Choices).IfNone(Lst<StyleChoice>.Empty))
                    csv.AppendLine(string.Join(",", Csv(style.Id.Name), Csv(checkType.Id.Value), Csv(choice.Find.Value),
                        Csv(choice.Replace.Value), choice.MatchCase, choice.NeverFind));
            return csv.ToString();
        }

        /// <summary>
        /// A value containing a comma, a quote or a line break is quoted, with inner quotes
        /// doubled: He said "no", becomes "He said ""no"",".
        /// </summary>
        private static string Csv(string value) =>
            value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;

        private StyleCommand Own(StyleCommand command)
        {
            // Sets the owner on the command passed in and returns that same instance.
            command.Owner = this;
            return command;
        }

        public StyleCommand NewCreateStyleCommand(StyleDefinition style) => Own(new CreateStyleCommand(style));

        public StyleCommand NewReplaceStyleCommand(StyleDefinition style) => Own(new ReplaceStyleCommand(style));

        public StyleCommand NewCopyStyleCommand(StyleId source, StyleId target) => Own(new CopyStyleCommand(source, target));

        public StyleCommand NewRenameStyleCommand(StyleId source, StyleId target) => Own(new RenameStyleCommand(source, target));

        public StyleCommand NewDeleteStyleCommand(StyleId styleId) => Own(new DeleteStyleCommand(styleId));

        public StyleCommand NewCreateStyleChoiceCommand(StyleChoiceGroup group, StyleId styleId, CheckId checkId, SearchTerm find,
            ReplaceTerm replace, StyleInstructions instructions, bool matchCase, bool matchWildcards, bool neverFind,
            StyleAnnotations annotations) =>
            Own(new CreateStyleChoiceCommand(styleId, checkId,
                new StyleChoice(group, find, replace, instructions, matchCase, matchWildcards, neverFind, annotations)));

        public StyleCommand NewUpdateStyleOptionCommand(StyleId styleId, CheckId checkId, StyleKey key, string value,
            StyleInstructions instructions, StyleAnnotations annotations, int uniqueId) =>
            Own(new UpdateStyleOptionCommand(styleId, checkId, key, value, instructions, annotations, uniqueId));

        public StyleCommand NewUpdateStyleCustomOptionCommand(StyleId styleId, CheckId checkId, StyleKey key, string value,
            StyleInstructions instructions, StyleAnnotations annotations, int uniqueId) =>
            Own(new UpdateStyleCustomOptionCommand(styleId, checkId, key, value, instructions, annotations, uniqueId));
    }
}
