using System.IO;

namespace PerfectIt.Preferences
{
    /// <summary>
    /// Where the user's preferences are kept.
    /// </summary>
    public interface IPreferencesRepository
    {
        /// <summary>Gets whether preferences have been saved.</summary>
        bool Exists { get; }

        /// <summary>Opens the saved preferences for reading.</summary>
        TextReader GetNewReader();

        /// <summary>Opens the preferences for writing, replacing what was saved.</summary>
        TextWriter GetNewWriter();
    }
}
