// Stand-in for Microsoft.Office.Interop.Word.Find and Replacement (Word's interop, not served here):
// Word's find and replace over the in-memory text, run as .NET regular expressions. Word's wildcard
// syntax ([!a-z], {n,m}, @, <, >, ?, *, \( ), ^-codes such as ^p ^t ^# ^13) is translated here.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    public class Replacement
    {
        public string Text { get; set; } = string.Empty;

        public Font Font { get; } = new Font(null);

        public void ClearFormatting() => Font.Clear();
    }

    public class Find
    {
        private readonly Range range;
        private (int Start, int End)? lastHit;
        private int limitStart, limitEnd;

        internal Find(Range range) { this.range = range; }

        public string Text { get; set; } = string.Empty;
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool MatchWildcards { get; set; }
        /// <summary>
        /// This flag and the five after it are stored, but Execute never reads them or their
        /// arguments, so sounds-like and all-word-forms searches run here as plain text searches,
        /// which Word does not do.
        /// </summary>
        public bool MatchSoundsLike { get; set; }
        public bool MatchAllWordForms { get; set; }
        public bool MatchKashida { get; set; }
        public bool MatchDiacritics { get; set; }
        public bool MatchAlefHamza { get; set; }
        public bool MatchControl { get; set; }
        public bool Forward { get; set; } = true;
        /// <summary>
        /// Execute treats wdFindAsk like wdFindStop and never continues, while Word asks the user
        /// whether to go on searching the rest of the document.
        /// </summary>
        public WdFindWrap Wrap { get; set; } = WdFindWrap.wdFindStop;
        public bool Format { get; set; }

        /// <summary>1 finds highlighted text, 0 text without highlight, 9999999 (the default) either.</summary>
        public int Highlight { get; set; } = 9999999;

        /// <summary>Font criteria: a property left at 9999999 (or null) is not searched for.</summary>
        public Font Font { get; } = new Font(null);

        /// <summary>
        /// Execute uses only Replacement.Text: this Font is never applied to the replaced text,
        /// unlike Word, which applies the replacement formatting when Format is true.
        /// </summary>
        public Replacement Replacement { get; } = new Replacement();

        public void ClearFormatting()
        {
            Font.Clear();
            Highlight = 9999999;
        }

        /// <summary>
        /// Word's Find.Execute: arguments left out (null or Type.Missing) take the Find's properties. On success
        /// the range (or the selection) becomes the found text; a repeated call continues after the last hit.
        /// </summary>
        public bool Execute(object FindText = null, object MatchCase = null, object MatchWholeWord = null, object MatchWildcards = null,
            object MatchSoundsLike = null, object MatchAllWordForms = null, object Forward = null, object Wrap = null, object Format = null,
            object ReplaceWith = null, object Replace = null, object MatchKashida = null, object MatchDiacritics = null,
            object MatchAlefHamza = null, object MatchControl = null)
        {
            string text = Given(FindText) ? Convert.ToString(FindText) : Text;
            bool matchCase = Given(MatchCase) ? Convert.ToBoolean(MatchCase) : this.MatchCase;
            bool wholeWord = Given(MatchWholeWord) ? Convert.ToBoolean(MatchWholeWord) : this.MatchWholeWord;
            bool wildcards = Given(MatchWildcards) ? Convert.ToBoolean(MatchWildcards) : this.MatchWildcards;
            bool forward = Given(Forward) ? Convert.ToBoolean(Forward) : this.Forward;
            var wrap = Given(Wrap) ? (WdFindWrap)Convert.ToInt32(Wrap) : this.Wrap;
            bool format = Given(Format) ? Convert.ToBoolean(Format) : this.Format;
            string replaceWith = Given(ReplaceWith) ? Convert.ToString(ReplaceWith) : Replacement.Text;
            var replace = Given(Replace) ? (WdReplace)Convert.ToInt32(Replace) : WdReplace.wdReplaceNone;
            // As in Word, the arguments given stay on the Find for its next Execute.
            Text = text;
            this.MatchCase = matchCase;
            this.MatchWholeWord = wholeWord;
            this.MatchWildcards = wildcards;
            this.Forward = forward;
            this.Wrap = wrap;
            this.Format = format;
            Replacement.Text = replaceWith;

            var document = range.Document;
            bool continuing = lastHit.HasValue && lastHit.Value.Start == range.Start && lastHit.Value.End == range.End;
            if (!continuing)
            {
                limitStart = range.Start == range.End && !forward ? 0 : range.Start;
                limitEnd = range.Start == range.End && forward ? document.Length : range.End;
            }
            int from = continuing && forward ? range.End : limitStart;
            int to = continuing && !forward ? range.Start : Math.Min(limitEnd, document.Length);

            bool useFormat = (format || text.Length == 0) && (Font.HasCriteria || Highlight != 9999999);
            if (text.Length == 0 && !useFormat)
                return false;
            Regex regex = text.Length == 0 ? null : WordPattern.ToRegex(text, wildcards, matchCase, wholeWord);

            if (replace == WdReplace.wdReplaceAll)
            {
                bool any = false;
                int position = from;
                int end = to;
                while (true)
                {
                    var hit = Search(regex, position, end, true, useFormat);
                    if (hit == null) break;
                    var (s, e, m) = hit.Value;
                    string replacement = WordPattern.Expand(replaceWith, m, document.Slice(s, e), wildcards);
                    document.Replace(s, e, replacement, null);
                    end += replacement.Length - (e - s);
                    position = s + replacement.Length + (e == s ? 1 : 0);
                    any = true;
                    if (position > end) break;
                }
                return any;
            }

            var found = Search(regex, from, to, forward, useFormat);
            if (found == null && wrap == WdFindWrap.wdFindContinue && (from > 0 || to < document.Length))
                found = Search(regex, 0, document.Length, forward, useFormat);
            if (found == null)
                return false;
            var (start, stop, match) = found.Value;
            if (replace == WdReplace.wdReplaceOne)
            {
                string replacement = WordPattern.Expand(replaceWith, match, document.Slice(start, stop), wildcards);
                document.Replace(start, stop, replacement, null);
                stop = start + replacement.Length;
            }
            range.SetRange(start, stop);
            lastHit = (range.Start, range.End);
            return true;
        }

        private static bool Given(object value) => value != null && value != Type.Missing;

        private (int Start, int End, Match Match)? Search(Regex regex, int from, int to, bool forward, bool useFormat)
        {
            var document = range.Document;
            if (from > to) return null;
            if (regex == null)
                return FormatRun(from, to, forward);
            var text = document.Text;
            (int, int, Match)? best = null;
            for (var m = regex.Match(text, from); m.Success && m.Index < to; m = m.NextMatch())
            {
                if (m.Index + m.Length > to) continue;
                if (useFormat && !MatchesFormat(m.Index, m.Index + m.Length)) continue;
                if (m.Length == 0) continue;
                best = (m.Index, m.Index + m.Length, m);
                if (forward) break;
            }
            return best;
        }

        private (int, int, Match)? FormatRun(int from, int to, bool forward)
        {
            (int, int, Match)? best = null;
            int i = from;
            while (i < to)
            {
                if (!MatchesFormat(i, i + 1)) { i++; continue; }
                int j = i;
                while (j < to && MatchesFormat(j, j + 1)) j++;
                best = (i, j, null);
                if (forward) break;
                i = j;
            }
            return best;
        }

        private bool MatchesFormat(int start, int end)
        {
            var document = range.Document;
            for (int i = start; i < end; i++)
            {
                var f = document.FormatAt(i);
                if (Highlight == 1 && f.Highlight == 0) return false;
                if (Highlight == 0 && f.Highlight != 0) return false;
                if (!Font.Accepts(f)) return false;
            }
            return true;
        }
    }

    /// <summary>Word's find patterns and replacement texts in .NET regex terms.</summary>
    internal static class WordPattern
    {
        private static readonly Dictionary<string, Regex> cache = new Dictionary<string, Regex>();
        private const string WordChar = @"[\p{L}\p{N}_]";

        public static Regex ToRegex(string pattern, bool wildcards, bool matchCase, bool wholeWord)
        {
            string key = (wildcards ? "W" : "T") + (matchCase ? "C" : "c") + (wholeWord ? "H" : "h") + pattern;
            if (cache.TryGetValue(key, out var cached)) return cached;
            string body = wildcards ? Wildcards(pattern) : Plain(pattern);
            if (wholeWord && !wildcards)
                body = "(?<!" + WordChar + ")" + body + "(?!" + WordChar + ")";
            var options = RegexOptions.CultureInvariant | (wildcards || matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            var regex = new Regex(body, options);
            if (cache.Count > 500) cache.Clear();
            cache[key] = regex;
            return regex;
        }

        private static string Plain(string pattern)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] == '^' && i + 1 < pattern.Length)
                    sb.Append(Caret(pattern, ref i, false));
                else
                    sb.Append(Regex.Escape(pattern[i].ToString()));
            }
            return sb.ToString();
        }

        private static string Wildcards(string pattern)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                switch (c)
                {
                    case '\\':
                        if (i + 1 < pattern.Length) sb.Append(Regex.Escape(pattern[++i].ToString()));
                        else sb.Append(@"\\");
                        break;
                    case '^':
                        if (i + 1 < pattern.Length) sb.Append(Caret(pattern, ref i, true));
                        else sb.Append(@"\^");
                        break;
                    case '?': sb.Append(@"[\s\S]"); break;
                    case '*': sb.Append(@"[\s\S]*?"); break;
                    case '@': sb.Append('+'); break;
                    case '<': sb.Append("(?<!" + WordChar + ")(?=" + WordChar + ")"); break;
                    case '>': sb.Append("(?<=" + WordChar + ")(?!" + WordChar + ")"); break;
                    case '(':
                    case ')': sb.Append(c); break;
                    case '{':
                        int close = pattern.IndexOf('}', i);
                        if (close < 0) { sb.Append(@"\{"); break; }
                        sb.Append('{').Append(pattern.Substring(i + 1, close - i - 1).Replace(';', ',')).Append('}');
                        i = close;
                        break;
                    case '[':
                        sb.Append('[');
                        i++;
                        if (i < pattern.Length && pattern[i] == '!') { sb.Append('^'); i++; }
                        for (; i < pattern.Length && pattern[i] != ']'; i++)
                        {
                            char d = pattern[i];
                            if (d == '\\' && i + 1 < pattern.Length) sb.Append('\\').Append(pattern[++i]);
                            else if (d == '^' && i + 1 < pattern.Length) sb.Append(Caret(pattern, ref i, true, inClass: true));
                            else if (d == '[' || d == '^') sb.Append('\\').Append(d);
                            else sb.Append(d);
                        }
                        sb.Append(']');
                        break;
                    default:
                        sb.Append(Regex.Escape(c.ToString()));
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>A ^-code at pattern[i] (i on the '^'); i is left on its last character.</summary>
        private static string Caret(string pattern, ref int i, bool wildcards, bool inClass = false)
        {
            char c = pattern[++i];
            if (char.IsDigit(c))
            {
                int j = i;
                while (j < pattern.Length && char.IsDigit(pattern[j]) && j - i < 5) j++;
                int code = int.Parse(pattern.Substring(i, j - i));
                i = j - 1;
                return Regex.Escape(((char)code).ToString()).Replace("]", @"\]");
            }
            switch (c)
            {
                case 'p': return @"\r";
                case 't': return @"\t";
                case 'l': return @"\v";
                case 'm': return @"\f";
                case 's': return @"\u00A0";
                case '-': return @"\u00AD";
                case '~': return @"\u2011";
                case '+': return @"\u2014";
                case '=': return @"\u2013";
                case '^': return @"\^";
                case '?': return inClass ? @"\s\S" : @"[\s\S]";
                case '#': return inClass ? @"\d" : @"\d";
                case '$': return inClass ? @"\p{L}" : @"\p{L}";
                case 'w': return inClass ? @" \t\u00A0" : @"[ \t\u00A0]+";
                case '&': return string.Empty;
                default: return Regex.Escape(c.ToString());
            }
        }

        /// <summary>Word's replacement text: ^& is the found text, \n a wildcard group, ^p/^t/^13… their characters.</summary>
        public static string Expand(string replacement, Match match, string found, bool wildcards)
        {
            var sb = new StringBuilder();
            replacement = replacement ?? string.Empty;
            for (int i = 0; i < replacement.Length; i++)
            {
                char c = replacement[i];
                if (wildcards && c == '\\' && i + 1 < replacement.Length)
                {
                    char d = replacement[++i];
                    if (char.IsDigit(d) && match != null) sb.Append(match.Groups[d - '0'].Value);
                    else sb.Append(d);
                }
                else if (c == '^' && i + 1 < replacement.Length)
                {
                    char d = replacement[i + 1];
                    if (d == '&') { sb.Append(found); i++; }
                    else if (d == 'c') { i++; }
                    else
                    {
                        string code = Caret(replacement, ref i, wildcards);
                        sb.Append(Regex.Unescape(code));
                    }
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
