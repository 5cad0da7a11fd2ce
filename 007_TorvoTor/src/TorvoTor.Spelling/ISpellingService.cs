namespace TorvoTor.Spelling;

/// <summary>
/// Tells whether a word is in the dictionary.
/// </summary>
public interface ISpellingService
{
    /// <summary>Whether <paramref name="word"/> is spelt as the dictionary has it.</summary>
    bool IsCorrect(string word);
}
