/*
 * Removes a custom style and keeps no result. Applying it finds the style through the base
 * Existing helper, then succeeds with that same definition unless the style is built in, which
 * gives a user error naming the style.
 */
using System;
using LanguageExt;
using TorvoTor.DataTypes;

namespace TorvoTor.PerfectIt.DataTypes.Styles.Commands
{
    /// <summary>Takes a custom style out of the library; built-in styles are refused.</summary>
    public sealed class DeleteStyleCommand : StyleCommand
    {
        public DeleteStyleCommand(StyleId styleId) : base(styleId) { }

        public override Option<StyleId> Removes => StyleId;

        public override bool KeepsResult => false;

        public override Either<Failure, StyleDefinition> Apply(Func<StyleId, Option<StyleDefinition>> lookup) =>
            Existing(lookup, StyleId).Bind(s => s.IsBuiltIn
                ? Failure.New($"The style '{StyleId.Name}' is built in and cannot be deleted.", FailureType.UserError)
                : (Either<Failure, StyleDefinition>)s);
    }
}
