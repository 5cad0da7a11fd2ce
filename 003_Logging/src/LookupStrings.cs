/*
 * Holds one shared set of public static string fields, each starting as an empty string. Because
 * the class is internal, any code in the same assembly can read or reassign these fields, and
 * every reader sees the value last written.
 */
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// This attribute only keeps the class out of code coverage reports and has no effect at run time.
/// </summary>
[ExcludeFromCodeCoverage]
internal static class LookupStrings{
    /// <summary>
    /// The fields are neither readonly nor const, so any assignment made elsewhere replaces the
    /// value for the rest of the process.
    /// </summary>
    public static string FirstText = string.Empty;
    public static string SecondText = string.Empty;
    public static string ThirdText = string.Empty;
    /// <summary>
    /// Fields named EmptyText start with the same empty value as the numbered fields and are
    /// declared the same way.
    /// </summary>
    public static string EmptyTextA = string.Empty;
    public static string EmptyTextB = string.Empty;
    public static string EmptyTextC = string.Empty;
    public static string EmptyTextD = string.Empty;
    public static string EmptyTextE = string.Empty;
    public static string FourthText = string.Empty;
    public static string EmptyTextF = string.Empty;
    public static string EmptyTextG = string.Empty;
    public static string FifthText = string.Empty;
    public static string SixthText = string.Empty;
    public static string SeventhText = string.Empty;
    public static string EighthText = string.Empty;
    public static string NinthText = string.Empty;
    public static string TenthText = string.Empty;
    public static string EleventhText = string.Empty;
    public static string TwelfthText = string.Empty;
    public static string ThirteenthText = string.Empty;
    public static string FourteenthText = string.Empty;
    public static string FifteenthText = string.Empty;
    public static string SixteenthText = string.Empty;
    public static string SeventeenthText = string.Empty;
    public static string EighteenthText = string.Empty;
    public static string NineteenthText = string.Empty;
    public static string EmptyTextH = string.Empty;
    public static string EmptyTextI = string.Empty;
    public static string TwentiethText = string.Empty;
    public static string TwentyFirstText = string.Empty;
    public static string TwentySecondText = string.Empty;
    public static string TwentyThirdText = string.Empty;
    public static string TwentyFourthText = string.Empty;
}
