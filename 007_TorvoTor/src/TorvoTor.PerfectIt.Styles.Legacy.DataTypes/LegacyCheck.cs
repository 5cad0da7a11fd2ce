using LanguageExt;

namespace TorvoTor.PerfectIt.Styles.Legacy.DataTypes
{
    /// <summary>
    /// One check of a legacy <see cref="Style"/>: its code (the check number, or in version 2 the
    /// check's name), settings, and terms (find/replace; a term to never find has no replacement
    /// and <c>NeverFind</c> set).
    /// </summary>
    public sealed class LegacyCheck
    {
        public LegacyCheck(string code, Lst<(string Key, string Value)> settings, Lst<(string Find, string Replace, bool NeverFind)> terms)
        {
            Code = code ?? string.Empty;
            Settings = settings;
            Terms = terms;
        }

        public string Code { get; }

        public Lst<(string Key, string Value)> Settings { get; }

        public Lst<(string Find, string Replace, bool NeverFind)> Terms { get; }

        public LegacyCheck WithCode(string code) => new LegacyCheck(code, Settings, Terms);
    }
}
