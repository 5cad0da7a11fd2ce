using System;
using LanguageExt;

namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// Finds an option of a check by its name.
/// </summary>
public static class CheckOptionTypeExtensions
{
    /// <summary>The option whose name is <paramref name="value"/> (case ignored), else an option of that name with no preferences.</summary>
    public static CheckOptionType FromValue(this Lst<CheckOptionType> options, string value) =>
        options.Find(o => string.Equals(o.Value, value, StringComparison.OrdinalIgnoreCase))
            .IfNone(() => new CheckOptionType(-1, value, default));
}
