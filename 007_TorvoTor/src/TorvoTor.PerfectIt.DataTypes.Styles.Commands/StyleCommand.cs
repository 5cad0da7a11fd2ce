using System;
using LanguageExt;
using TorvoTor.DataTypes;

namespace TorvoTor.PerfectIt.DataTypes.Styles.Commands
{
    /// <summary>
    /// A change to the style library. <see cref="Apply"/> works out the changed style from the
    /// library as it is; the style service keeps the result (and removes
    /// <see cref="Removes"/>, if any).
    /// </summary>
    public abstract class StyleCommand
    {
        protected StyleCommand(StyleId styleId) => StyleId = styleId ?? StyleId.Empty;

        /// <summary>The style the command changes.</summary>
        public StyleId StyleId { get; }

        /// <summary>The service whose factory made the command (the one that runs it).</summary>
        public object Owner { get; set; }

        /// <summary>The id the command takes out of the library, if any.</summary>
        public virtual Option<StyleId> Removes => Option<StyleId>.None;

        /// <summary>True when the command only removes, keeping no style.</summary>
        public virtual bool KeepsResult => true;

        /// <summary>The style after the command, from a lookup of the library as it is.</summary>
        public abstract Either<Failure, StyleDefinition> Apply(Func<StyleId, Option<StyleDefinition>> lookup);

        protected static Either<Failure, StyleDefinition> Existing(Func<StyleId, Option<StyleDefinition>> lookup, StyleId id) =>
            lookup(id).ToEither(() => Failure.New($"The style '{id.Name}' does not exist.", FailureType.UserError));

        public override string ToString() => $"{GetType().Name}({StyleId.Name})";
    }
}
