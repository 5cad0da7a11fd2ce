using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace TorvoTor.Spelling.NetSpell;

/// <summary>
/// Smallest declaration the start-up needs (owned by the check-engine part): the dictionaries
/// (*.dic) in the dictionary folder, in hunspell's form: a count line, then one stem a line with
/// its affix flags after a '/', the prefixes and suffixes of each flag in the *.aff of the same
/// name. A word is correct when a dictionary holds it or a stem it is made from. Without any
/// dictionary every word counts as correct, as nothing can be said against it.
/// </summary>
public class SpellingService : ISpellingService
{
    private readonly Lazy<List<Dictionary>> dictionaries;

    public SpellingService(string dictionaryFolder)
    {
        dictionaries = new Lazy<List<Dictionary>>(() =>
            Directory.Exists(dictionaryFolder)
                ? Directory.GetFiles(dictionaryFolder, "*.dic").Select(f => new Dictionary(f)).ToList()
                : new List<Dictionary>());
    }

    public bool IsCorrect(string word) =>
        dictionaries.Value.Count == 0 || string.IsNullOrEmpty(word) || dictionaries.Value.Any(d => d.Accepts(word.Replace('’', '\'')));

    /// <summary>One dictionary: its stems with their flags, and the affixes of its flags.</summary>
    private sealed class Dictionary
    {
        private readonly Dictionary<string, string> stems = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Affix> prefixes = new List<Affix>();
        private readonly List<Affix> suffixes = new List<Affix>();

        public Dictionary(string dicFile)
        {
            foreach (var line in File.ReadLines(dicFile).Select(l => l.Trim('\uFEFF', ' ', '\t')))
            {
                if (line.Length == 0 || line.All(char.IsDigit)) continue;
                var entry = line.Split(' ', '\t')[0].Split('/');
                stems.TryGetValue(entry[0], out var flags);
                stems[entry[0]] = flags + (entry.Length > 1 ? entry[1] : string.Empty);
            }
            var affFile = Path.ChangeExtension(dicFile, ".aff");
            if (!File.Exists(affFile)) return;
            foreach (var fields in File.ReadLines(affFile).Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)))
            {
                // A rule: PFX/SFX flag strip add condition (a header has four fields).
                if (fields.Length < 5 || (fields[0] != "PFX" && fields[0] != "SFX")) continue;
                bool prefix = fields[0] == "PFX";
                var condition = fields[4] == "." ? null : new Regex(prefix ? "^(?:" + fields[4] + ")" : "(?:" + fields[4] + ")$", RegexOptions.IgnoreCase);
                (prefix ? prefixes : suffixes).Add(new Affix(fields[1][0], fields[2] == "0" ? string.Empty : fields[2], fields[3].Split('/')[0] == "0" ? string.Empty : fields[3].Split('/')[0], condition));
            }
        }

        public bool Accepts(string word) =>
            stems.ContainsKey(word) || WithSuffix(word, null)
            || prefixes.Any(p => word.StartsWith(p.Add, StringComparison.OrdinalIgnoreCase) && word.Length > p.Add.Length
                                 && (Has(p.Strip + word.Substring(p.Add.Length), p) || WithSuffix(p.Strip + word.Substring(p.Add.Length), p)));

        /// <summary>Whether <paramref name="word"/> is a stem with one of its suffixes (and the prefix already taken off).</summary>
        private bool WithSuffix(string word, Affix prefix) =>
            suffixes.Any(s => word.EndsWith(s.Add, StringComparison.OrdinalIgnoreCase) && word.Length > s.Add.Length
                              && Has(word.Substring(0, word.Length - s.Add.Length) + s.Strip, s, prefix));

        /// <summary>Whether <paramref name="stem"/> is in the dictionary with the flags of <paramref name="affixes"/>, and meets their conditions.</summary>
        private bool Has(string stem, params Affix[] affixes) =>
            stems.TryGetValue(stem, out var flags)
            && affixes.Where(a => a != null).All(a => flags.IndexOf(a.Flag) >= 0 && (a.Condition == null || a.Condition.IsMatch(stem)));
    }

    private sealed class Affix
    {
        public Affix(char flag, string strip, string add, Regex condition)
        {
            Flag = flag;
            Strip = strip;
            Add = add;
            Condition = condition;
        }

        public char Flag { get; }
        public string Strip { get; }
        public string Add { get; }
        public Regex Condition { get; }
    }
}
