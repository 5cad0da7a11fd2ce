// Stand-in for Microsoft.Office.Interop.Word.Font (Word's interop, not served here):
// bound to a Range it reads and sets the characters' formatting (-1 true, 0 false, 9999999 mixed, as
// Word answers); unbound (Find.Font) it holds search criteria.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Reads and sets character formatting by scanning each character of its Range, where flags
    /// answer -1 or 0, or 9999999 when the characters differ; built without a Range, it keeps Find
    /// criteria in a dictionary that Accepts checks against a character's format.
    /// </summary>
    public class Font
    {
        private const int Undefined = 9999999;
        private readonly Range range;
        private readonly Dictionary<string, object> criteria = new Dictionary<string, object>();

        internal Font(Range range) { this.range = range; }

        public int Bold { get => Flag(nameof(Bold), f => f.Bold); set => SetFlag(nameof(Bold), value, (f, v) => f.Bold = v); }
        public int Italic { get => Flag(nameof(Italic), f => f.Italic); set => SetFlag(nameof(Italic), value, (f, v) => f.Italic = v); }
        public int Superscript { get => Flag(nameof(Superscript), f => f.Superscript); set => SetFlag(nameof(Superscript), value, (f, v) => { f.Superscript = v; if (v) f.Subscript = false; }); }
        public int Subscript { get => Flag(nameof(Subscript), f => f.Subscript); set => SetFlag(nameof(Subscript), value, (f, v) => { f.Subscript = v; if (v) f.Superscript = false; }); }
        public int AllCaps { get => Flag(nameof(AllCaps), f => f.AllCaps); set => SetFlag(nameof(AllCaps), value, (f, v) => f.AllCaps = v); }
        public int SmallCaps { get => Flag(nameof(SmallCaps), f => f.SmallCaps); set => SetFlag(nameof(SmallCaps), value, (f, v) => f.SmallCaps = v); }
        public int Hidden { get => Flag(nameof(Hidden), f => f.Hidden); set => SetFlag(nameof(Hidden), value, (f, v) => f.Hidden = v); }
        public int StrikeThrough { get => Flag(nameof(StrikeThrough), f => f.StrikeThrough); set => SetFlag(nameof(StrikeThrough), value, (f, v) => f.StrikeThrough = v); }
        public int DoubleStrikeThrough { get => Flag(nameof(DoubleStrikeThrough), f => f.DoubleStrikeThrough); set => SetFlag(nameof(DoubleStrikeThrough), value, (f, v) => f.DoubleStrikeThrough = v); }

        public WdUnderline Underline
        {
            // Underline is kept only as on or off, so any underline kind that is set reads back as
            // 1 (wdUnderlineSingle); Word returns the kind that was set.
            get => (WdUnderline)(range == null ? Get(nameof(Underline), Undefined) : range.Uniform(f => f.Underline ? 1 : 0));
            set => Set(nameof(Underline), (int)value, f => f.With(x => x.Underline = value != WdUnderline.wdUnderlineNone));
        }

        public WdColorIndex ColorIndex
        {
            get => (WdColorIndex)(range == null ? Get(nameof(ColorIndex), Undefined) : range.Uniform(f => f.ColorIndex));
            set => Set(nameof(ColorIndex), (int)value, f => f.With(x => x.ColorIndex = (int)value));
        }

        public string Name
        {
            get
            {
                if (range == null) return criteria.TryGetValue(nameof(Name), out var v) ? (string)v : string.Empty;
                var first = range.Document.FormatAt(range.Start).Name;
                for (int i = range.Start + 1; i < range.End; i++)
                    if (range.Document.FormatAt(i).Name != first) return string.Empty;
                return first;
            }
            set
            {
                if (range == null) criteria[nameof(Name)] = value;
                else range.Document.SetFormat(range.Start, range.End, f => f.With(x => x.Name = value));
            }
        }

        public float Size
        {
            get => range == null ? Get(nameof(Size), Undefined) : range.Uniform(f => (int)Math.Round(f.Size * 2)) is int half && half != Undefined ? half / 2f : Undefined;
            // As a find criterion the size is cut to whole points, and Accepts compares whole
            // points too, so 10.5 is stored and matched as 10; Word searches by half points as
            // well.
            set => Set(nameof(Size), (int)value, f => f.With(x => x.Size = value));
        }

        internal bool HasCriteria => criteria.Count > 0;

        internal void Clear() => criteria.Clear();

        /// <summary>True when the character's formatting meets every criterion set on this (unbound) font.</summary>
        internal bool Accepts(CharFormat f)
        {
            foreach (var pair in criteria)
            {
                switch (pair.Key)
                {
                    case nameof(Name): if (!string.Equals((string)pair.Value, f.Name, StringComparison.OrdinalIgnoreCase)) return false; break;
                    case nameof(Underline): if (((int)pair.Value != 0) != f.Underline) return false; break;
                    case nameof(ColorIndex): if ((int)pair.Value != f.ColorIndex) return false; break;
                    case nameof(Size): if ((int)pair.Value != (int)f.Size) return false; break;
                    default:
                        bool want = (int)pair.Value != 0;
                        var field = typeof(CharFormat).GetField(pair.Key);
                        if (field != null && (bool)field.GetValue(f) != want) return false;
                        break;
                }
            }
            return true;
        }

        private int Get(string name, int fallback) => criteria.TryGetValue(name, out var v) ? (int)v : fallback;

        private int Flag(string name, Func<CharFormat, bool> read) =>
            range == null ? Get(name, Undefined) : range.Uniform(f => read(f) ? -1 : 0);

        private void SetFlag(string name, int value, Action<CharFormat, bool> write)
        {
            if (value == Undefined) { criteria.Remove(name); return; }
            Set(name, value, f => f.With(x => write(x, value != 0)));
        }

        private void Set(string name, int value, Func<CharFormat, CharFormat> change)
        {
            if (range == null)
            {
                if (value == Undefined) criteria.Remove(name); else criteria[name] = value;
            }
            else
            {
                range.Document.SetFormat(range.Start, range.End, change);
            }
        }
    }
}
