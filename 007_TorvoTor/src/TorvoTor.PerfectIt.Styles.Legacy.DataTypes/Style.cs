using LanguageExt;

namespace TorvoTor.PerfectIt.Styles.Legacy.DataTypes
{
    /// <summary>
    /// A style as versions 2 and 3 kept it: a name, the checksum of the built-in style it was made
    /// from, global settings, and per check (by number, or in version 2 by name) its settings and
    /// terms.
    /// </summary>
    public sealed class Style
    {
        public Style(string name, string checksum, Lst<(string Key, string Value)> settings, Lst<LegacyCheck> checks)
        {
            Name = name ?? string.Empty;
            Checksum = checksum ?? string.Empty;
            Settings = settings;
            Checks = checks;
        }

        public string Name { get; }

        public string Checksum { get; }

        public Lst<(string Key, string Value)> Settings { get; }

        public Lst<LegacyCheck> Checks { get; }

        public Style With(Lst<(string Key, string Value)>? Settings = null, Lst<LegacyCheck>? Checks = null) =>
            new Style(Name, Checksum, Settings ?? this.Settings, Checks ?? this.Checks);
    }
}
