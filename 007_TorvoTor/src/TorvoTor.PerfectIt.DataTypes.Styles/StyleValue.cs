namespace TorvoTor.PerfectIt.DataTypes.Styles
{
    /// <summary>
    /// The value a style gives a fine tuning; its text is <see cref="Value"/>.
    /// </summary>
    public sealed class StyleValue
    {
        private StyleValue(string value) => Value = value ?? string.Empty;

        public string Value { get; }

        public static StyleValue New(string value) => new StyleValue(value);

        public static implicit operator string(StyleValue value) => value?.Value;

        public override string ToString() => Value;
    }
}
