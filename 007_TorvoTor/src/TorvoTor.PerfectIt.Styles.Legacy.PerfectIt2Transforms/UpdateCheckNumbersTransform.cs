using System;
using System.Globalization;
using System.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

namespace TorvoTor.PerfectIt.Styles.Legacy.PerfectIt2Transforms
{
    /// <summary>
    /// Version 2 named a style's checks; now they are numbered. Names are turned into numbers
    /// (a check whose name has no number, -1, is left out), and the extra check (with its options)
    /// is added to a style that lacks it.
    /// </summary>
    public static class UpdateCheckNumbersTransform
    {
        public static Either<Failure, Style> Update(Style style, Func<string, int> checkNumber, Func<(int CheckId, string[] Options)> extraCheck)
        {
            var checks = style.Checks
                .Map(c => int.TryParse(c.Code, NumberStyles.Integer, CultureInfo.InvariantCulture, out _) ? c : c.WithCode(checkNumber(c.Code).ToString(CultureInfo.InvariantCulture)))
                .Filter(c => c.Code != "-1")
                .Freeze();
            var (id, options) = extraCheck();
            var code = id.ToString(CultureInfo.InvariantCulture);
            if (!checks.Exists(c => c.Code == code))
                checks = checks.Add(new LegacyCheck(code,
                    (options ?? new string[0]).Select((o, i) => ((i + 1).ToString(CultureInfo.InvariantCulture), o)).Freeze(),
                    Lst<(string, string, bool)>.Empty));
            return style.With(Checks: checks);
        }
    }
}
