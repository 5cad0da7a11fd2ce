using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.Styles
{
    /// <summary>
    /// Carries what one style says onto another: used to bring a custom style's changes onto a
    /// newer edition of the style it was made from. Each <see cref="Combiner"/> carries one part.
    /// </summary>
    public static class StyleCombiner
    {
        /// <summary>
        /// <paramref name="target"/> with one part of what <paramref name="source"/> says carried
        /// onto it; the result keeps the target's id.
        /// </summary>
        public delegate StyleDefinition Combiner(StyleDefinition target, StyleDefinition source);
    }
}
