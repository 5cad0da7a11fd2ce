using System;
using LanguageExt;
using TorvoTor.DataTypes;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.DataTypes.Styles.Commands
{
    /// <summary>
    /// Makes an editable custom copy of a style under a new id; the copy's parent is the source
    /// (or the source's own parent when the source is itself a custom style).
    /// </summary>
    public sealed class CopyStyleCommand : StyleCommand
    {
        public CopyStyleCommand(StyleId source, StyleId target) : base(target) => Source = source;

        public StyleId Source { get; }

        public override Either<Failure, StyleDefinition> Apply(Func<StyleId, Option<StyleDefinition>> lookup) =>
            lookup(StyleId).IsSome
                ? Failure.New($"A style named '{StyleId.Name}' already exists.", FailureType.UserError)
                : Existing(lookup, Source).Map(s => s.With(
                    Id: StyleId,
                    ParentId: s.IsBuiltIn ? Some(s.Id) : s.ParentId,
                    IsBuiltIn: false,
                    IsReadOnly: false));
    }
}
