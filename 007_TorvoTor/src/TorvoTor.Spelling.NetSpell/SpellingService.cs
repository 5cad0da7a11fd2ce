using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TorvoTor.Spelling.NetSpell;

/// <summary>
/// Smallest declaration the start-up needs (owned by the check-engine part): the word lists
/// (*.dic, one word a line) in the dictionary folder. Without any list every word counts as
/// correct, as nothing can be said against it.
/// </summary>
public class SpellingService : ISpellingService
{
    private readonly Lazy<HashSet<string>> words;

    public SpellingService(string dictionaryFolder)
    {
        words = new Lazy<HashSet<string>>(() => new HashSet<string>(
            Directory.Exists(dictionaryFolder)
                ? Directory.GetFiles(dictionaryFolder, "*.dic").SelectMany(File.ReadAllLines).Select(w => w.Split('/')[0].Trim()).Where(w => w.Length > 0)
                : Enumerable.Empty<string>(),
            StringComparer.OrdinalIgnoreCase));
    }

    public bool IsCorrect(string word) => words.Value.Count == 0 || string.IsNullOrEmpty(word) || words.Value.Contains(word);
}
