using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WeCantSpell.Hunspell;

namespace TorvoTor.Spelling.NetSpell;

/// <summary>
/// Smallest declaration the start-up needs (owned by the check-engine part): the hunspell
/// dictionaries (*.dic with the *.aff of the same name) in the dictionary folder, read by
/// WeCantSpell.Hunspell. A word is correct when a dictionary holds it. Without any dictionary every
/// word counts as correct, as nothing can be said against it.
/// </summary>
public class SpellingService : ISpellingService
{
    private readonly Lazy<List<WordList>> dictionaries;

    public SpellingService(string dictionaryFolder)
    {
        dictionaries = new Lazy<List<WordList>>(() =>
            Directory.Exists(dictionaryFolder)
                ? Directory.GetFiles(dictionaryFolder, "*.dic").Select(f => WordList.CreateFromFiles(f, Path.ChangeExtension(f, ".aff"))).ToList()
                : new List<WordList>());
    }

    public bool IsCorrect(string word) =>
        dictionaries.Value.Count == 0 || string.IsNullOrEmpty(word) || dictionaries.Value.Any(d => d.Check(word.Replace('’', '\'')));
}
