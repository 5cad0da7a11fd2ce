using TorvoTor.PerfectIt.Styles.DataTypes;

namespace TorvoTor.PerfectIt.DataTypes.Styles
{
    /// <summary>
    /// A fine tuning of a check (a number or switch that adjusts how the check works) and its value.
    /// </summary>
    public sealed class StyleFineTuning
    {
        public StyleFineTuning(StyleKey key, string value, StyleInstructions instructions = null, StyleAnnotations annotations = null, int uniqueId = 0)
        {
            Key = key;
            Value = StyleValue.New(value);
            Instructions = instructions ?? StyleInstructions.Empty;
            Annotations = annotations ?? StyleAnnotations.Empty;
            UniqueId = uniqueId;
        }

        public StyleKey Key { get; }

        public StyleValue Value { get; }

        public StyleInstructions Instructions { get; }

        public StyleAnnotations Annotations { get; }

        /// <summary>Identifies this entry within its style; 0 means not yet given one.</summary>
        public int UniqueId { get; }

        public StyleFineTuning With(StyleKey Key = null, string Value = null, StyleInstructions Instructions = null, StyleAnnotations Annotations = null, int? UniqueId = null) =>
            new StyleFineTuning(Key ?? this.Key, Value ?? this.Value.Value, Instructions ?? this.Instructions, Annotations ?? this.Annotations, UniqueId ?? this.UniqueId);
    }
}
