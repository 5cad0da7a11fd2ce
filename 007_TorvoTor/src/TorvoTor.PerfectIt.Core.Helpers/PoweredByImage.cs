using LanguageExt;

namespace TorvoTor.PerfectIt.Core.Helpers
{
    /// <summary>
    /// An image shown with a style (its branding, or the "powered by" logo), as the bytes of an
    /// image file.
    /// </summary>
    public sealed class PoweredByImage
    {
        private PoweredByImage(Seq<byte> value) => Value = value;

        public Seq<byte> Value { get; }

        public static PoweredByImage New(Seq<byte> value) => new PoweredByImage(value);
    }
}
