using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.Styles.DataTypes
{
    /// <summary>
    /// One option of a check as a style sets it: the option's key and the preference chosen for it.
    /// </summary>
    public sealed class StyleOption
    {
        public StyleOption(StyleKey key, string value, StyleInstructions instructions = null, StyleAnnotations annotations = null, int uniqueId = 0)
        {
            Key = key;
            Value = value ?? string.Empty;
            Instructions = instructions ?? StyleInstructions.Empty;
            Annotations = annotations ?? StyleAnnotations.Empty;
            UniqueId = uniqueId;
        }

        public StyleKey Key { get; }

        public string Value { get; }

        public StyleInstructions Instructions { get; }

        public StyleAnnotations Annotations { get; }

        /// <summary>Identifies this entry within its style; 0 means not yet given one.</summary>
        public int UniqueId { get; }

        public StyleOption With(StyleKey Key = null, string Value = null, StyleInstructions Instructions = null, StyleAnnotations Annotations = null, int? UniqueId = null) =>
            new StyleOption(Key ?? this.Key, Value ?? this.Value, Instructions ?? this.Instructions, Annotations ?? this.Annotations, UniqueId ?? this.UniqueId);
    }
}
