using System;
using System.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using TorvoTor.PerfectIt.Styles;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.DataTypes.Styles
{
    /// <summary>Checks styles upgraded from earlier versions and makes the commands that add them to the library.</summary>
    public static class OldStyleImportHelpers
    {
        /// <summary>
        /// Fails when a style has no name or two styles share an id. A style still without a
        /// parent gets the built-in style of its legacy checksum. A style whose id a built-in
        /// style has gets " (Custom)" after its name; one whose id a custom style has replaces it.
        /// </summary>
        public static Either<Failure, Lst<StyleCommand>> ValidateAndCreateCommands(
            IStyleService styleService, Map<string, StyleId> builtInStyles, Lst<StyleDefinition> styles)
        {
            var unnamed = styles.Find(s => string.IsNullOrWhiteSpace(s.Id.Name));
            if (unnamed.IsSome)
                return Failure.New("A style to import has no name.", FailureType.Processing);
            var twice = styles.GroupBy(s => s.Id).FirstOrDefault(g => g.Count() > 1);
            if (twice != null)
                return Failure.New($"The style '{twice.Key.Name}' is imported twice.", FailureType.Processing);

            return styles.Map(style =>
            {
                if (style.ParentId.IsNone && !string.IsNullOrEmpty(style.LegacyChecksum))
                    style = builtInStyles.Find(style.LegacyChecksum.ToUpperInvariant()).Match(p => style.With(ParentId: Some(p)), () => style);
                var existing = styleService.GetStyle(style.Id).Filter(e => e.Id == style.Id);
                if (existing.Exists(e => e.IsBuiltIn))
                    return styleService.NewCreateStyleCommand(style.With(Id: StyleId.New(style.Id.Name + " (Custom)", style.Id.Edition)));
                return existing.IsSome ? styleService.NewReplaceStyleCommand(style) : styleService.NewCreateStyleCommand(style);
            }).Freeze();
        }
    }
}
