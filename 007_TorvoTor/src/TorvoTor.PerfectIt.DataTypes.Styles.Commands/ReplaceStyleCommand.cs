using System;
using LanguageExt;
using TorvoTor.DataTypes;

namespace TorvoTor.PerfectIt.DataTypes.Styles.Commands
{
    /// <summary>Stores a style as given, in place of the style with the same id (or as a new one).</summary>
    public sealed class ReplaceStyleCommand : StyleCommand
    {
        public ReplaceStyleCommand(StyleDefinition style) : base(style.Id) => Style = style;

        public StyleDefinition Style { get; }

        public override Either<Failure, StyleDefinition> Apply(Func<StyleId, Option<StyleDefinition>> lookup) => Style;
    }
}
