using System;
using System.Globalization;
using System.Text.RegularExpressions;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.Styles.Transforms
{
    /// <summary>
    /// Styles of earlier versions carried their version in their name ("House Style 2.1"): the
    /// number leaves the name and its whole part becomes the edition. A custom style whose name
    /// would then be a built-in style's gets " (Custom)" after it.
    /// </summary>
    public static class StyleIdDecimalTransform
    {
        private static readonly Regex Version = new Regex(@"^(?<name>.*\S)\s+v?(?<major>\d+)\.(?<minor>\d+)$", RegexOptions.IgnoreCase);

        public static Either<Failure, StyleDefinition> Transform(Func<Lst<StyleId>> builtInStyles, StyleDefinition style)
        {
            var id = style.Id;
            var match = Version.Match(id.Name);
            if (match.Success)
                id = StyleId.New(match.Groups["name"].Value, int.Parse(match.Groups["major"].Value, CultureInfo.InvariantCulture));
            if (!style.IsBuiltIn && builtInStyles().Exists(b => string.Equals(b.Name, id.Name, StringComparison.OrdinalIgnoreCase)))
                id = StyleId.New(id.Name + " (Custom)", id.Edition);
            return style.With(Id: id);
        }
    }
}
