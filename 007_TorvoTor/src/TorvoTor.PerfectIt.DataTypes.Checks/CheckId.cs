using System;
using System.Globalization;

namespace TorvoTor.PerfectIt.DataTypes.Checks
{
    /// <summary>
    /// Smallest declaration the style library needs (owned by the check-engine part): the number
    /// that identifies a check, as text in <see cref="Value"/>.
    /// </summary>
    public sealed class CheckId : IEquatable<CheckId>
    {
        private CheckId(string value) => Value = value ?? string.Empty;

        public string Value { get; }

        public static CheckId New(int id) => new CheckId(id.ToString(CultureInfo.InvariantCulture));

        public static CheckId New(string id) => new CheckId(id);

        public static explicit operator int(CheckId id) => int.TryParse(id?.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : -1;

        public bool Equals(CheckId other) => !(other is null) && Value == other.Value;

        public override bool Equals(object obj) => Equals(obj as CheckId);

        public override int GetHashCode() => Value.GetHashCode();

        public static bool operator ==(CheckId a, CheckId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(CheckId a, CheckId b) => !(a == b);

        public override string ToString() => Value;
    }
}
