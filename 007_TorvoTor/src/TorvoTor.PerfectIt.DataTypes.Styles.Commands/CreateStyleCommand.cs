/*
 * Adds the given style to the library exactly as given. It fails with a user error when the lookup
 * already finds a style under the same id.
 */
using System;
using LanguageExt;
using TorvoTor.DataTypes;

namespace TorvoTor.PerfectIt.DataTypes.Styles.Commands
{
    /// <summary>Adds a new style; fails when a style with the same id exists.</summary>
    public sealed class CreateStyleCommand : StyleCommand
    {
        public CreateStyleCommand(StyleDefinition style) : base(style.Id) => Style = style;

        public StyleDefinition Style { get; }

        /// <summary>
        /// A hit for the id fails the command; otherwise the style is cast into the Right case,
        /// unchanged.
        /// </summary>
        public override Either<Failure, StyleDefinition> Apply(Func<StyleId, Option<StyleDefinition>> lookup) =>
            lookup(Style.Id).IsSome
                ? Failure.New($"A style named '{Style.Id.Name}' already exists.", FailureType.UserError)
                : (Either<Failure, StyleDefinition>)Style;
    }
}
