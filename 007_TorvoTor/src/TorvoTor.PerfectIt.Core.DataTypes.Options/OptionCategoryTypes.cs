/*
 * Defines the three option-page categories, numbered 0 to 2, each created once and returned as the
 * same instance on every read.
 */
namespace TorvoTor.PerfectIt.Core.DataTypes.Options;

/// <summary>
/// The option pages.
/// </summary>
public static class OptionCategoryTypes
{
    public static OptionCategoryType Tests { get; } = new OptionCategoryType(0, "Tests");
    public static OptionCategoryType Sections { get; } = new OptionCategoryType(1, "Sections");
    public static OptionCategoryType Styles { get; } = new OptionCategoryType(2, "Styles");
}
