namespace TorvoTor.PerfectIt.StyleSheetEditor.Helpers
{
    /// <summary>A named value written to the trace log.</summary>
    public sealed class LogValue
    {
        public LogValue(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }

        public override string ToString() => $"{Name}={Value}";
    }
}
