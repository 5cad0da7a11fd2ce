/*
 * An immutable checksum value whose equality, hash code and operators all ignore case, so
 * upper-case and lower-case hex of the same digest match. OfFile builds one from a file's SHA-1.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace TorvoTor.PerfectIt.Styles.DataTypes.SimpleTypes
{
    /// <summary>The checksum of a style file, by which a file already imported is known again.</summary>
    public sealed class PftChecksum : IEquatable<PftChecksum>
    {
        /// <summary>
        /// Input is trimmed and null becomes empty; for example " ab12 " is stored as "ab12".
        /// </summary>
        private PftChecksum(string value) => Value = (value ?? string.Empty).Trim();

        public string Value { get; }

        public static PftChecksum New(string value) => new PftChecksum(value);

        /// <summary>The SHA-1 of the file's bytes, as hex.</summary>
        public static PftChecksum OfFile(string path)
        {
            using (var sha = SHA1.Create())
            using (var stream = File.OpenRead(path))
                return New(BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty));
        }

        public bool Equals(PftChecksum other) => !(other is null) && string.Equals(Value, other.Value, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => Equals(obj as PftChecksum);

        /// <summary>
        /// Hashing the upper-cased value gives equal hash codes to values that Equals treats as
        /// equal, such as "ab" and "AB".
        /// </summary>
        public override int GetHashCode() => Value.ToUpperInvariant().GetHashCode();

        public static bool operator ==(PftChecksum a, PftChecksum b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(PftChecksum a, PftChecksum b) => !(a == b);

        public override string ToString() => Value;
    }
}
