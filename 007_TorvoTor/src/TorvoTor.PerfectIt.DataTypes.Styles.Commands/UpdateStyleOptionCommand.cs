/*
 * Updates one option entry in a style's rules for a check. Change gets the style and the check's
 * current rules and returns new rules: one matching entry is rewritten in place, or a new entry is
 * added at the end. This method never returns a failure.
 */
using System.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace TorvoTor.PerfectIt.DataTypes.Styles.Commands
{
    /// <summary>
    /// Sets the preference of one of a check's options: the entry with the unique id (or else the key) is updated, and one is added when the
    /// style has none.
    /// </summary>
    public sealed class UpdateStyleOptionCommand : StyleRuleCommand
    {
        public UpdateStyleOptionCommand(StyleId styleId, CheckId checkId, StyleKey key, string value,
            StyleInstructions instructions, StyleAnnotations annotations, int uniqueId) : base(styleId, checkId)
        {
            Key = key;
            Value = value;
            Instructions = instructions;
            Annotations = annotations;
            UniqueId = uniqueId;
        }

        public StyleKey Key { get; }
        public string Value { get; }
        public StyleInstructions Instructions { get; }
        public StyleAnnotations Annotations { get; }
        public int UniqueId { get; }

        protected override Either<Failure, StyleRules> Change(StyleDefinition style, StyleRules rules)
        {
            // A nonzero UniqueId selects the entry by id and ignores Key. A UniqueId of 0 means no
            // id is known, so the first entry with an equal Key is taken, for example Key "x".
            var existing = rules.Options.Find(o => UniqueId != 0 ? o.UniqueId == UniqueId : o.Key == Key);
            // ReferenceEquals rewrites only the found entry and keeps the list order. A new entry
            // gets the style's next unique id, not the given one.
            return existing.Match(
                Some: o => rules.With(Options: rules.Options.Map(x => ReferenceEquals(x, o)
                    ? x.With(Key: Key, Value: Value, Instructions: Instructions, Annotations: Annotations)
                    : x)),
                None: () => rules.With(Options: rules.Options.Add(new StyleOption(Key, Value, Instructions, Annotations, style.NextUniqueId()))));
        }
    }
}
