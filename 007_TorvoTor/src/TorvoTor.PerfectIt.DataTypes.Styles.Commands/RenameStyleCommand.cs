/*
 * Renames a custom style. The base id is the target and Removes names the source, so applying the
 * command returns the source definition with its id set to the target.
 */
using System;
using LanguageExt;
using TorvoTor.DataTypes;

namespace TorvoTor.PerfectIt.DataTypes.Styles.Commands
{
    /// <summary>Gives a custom style a new id; built-in styles and taken ids are refused.</summary>
    public sealed class RenameStyleCommand : StyleCommand
    {
        public RenameStyleCommand(StyleId source, StyleId target) : base(target) => Source = source;

        public StyleId Source { get; }

        public override Option<StyleId> Removes => Source;

        /// <summary>
        /// Steps run in order and the first failure wins: the source must exist, must be neither
        /// built in nor read-only, and the target must be free. A target equal to the source skips
        /// the taken-name test, so renaming "A" to "A" succeeds.
        /// </summary>
        public override Either<Failure, StyleDefinition> Apply(Func<StyleId, Option<StyleDefinition>> lookup) =>
            from s in Existing(lookup, Source)
            from _ in s.IsBuiltIn || s.IsReadOnly
                ? Failure.New($"The style '{Source.Name}' cannot be renamed.", FailureType.UserError)
                : lookup(StyleId).IsSome && StyleId != Source
                    ? Failure.New($"A style named '{StyleId.Name}' already exists.", FailureType.UserError)
                    : (Either<Failure, StyleDefinition>)s
            select s.With(Id: StyleId);
    }
}
