using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A field.</summary>
    public class Field
    {
        private readonly W.Field wordField;

        internal Field(W.Field wordField)
        {
            this.wordField = wordField;
        }

        /// <summary>The kind of wordField.</summary>
        public WdFieldType Type => (WdFieldType)(int)wordField.Type;

        /// <summary>The wordField code.</summary>
        public Range Code => new Range(wordField.Code);

        /// <summary>The wordField's shown result.</summary>
        public Range Result => new Range(wordField.Result);

        /// <summary>Replaces the wordField by its result.</summary>
        public void Unlink() => wordField.Unlink();

        /// <summary>Brings the result up to date.</summary>
        public void Update() => wordField.Update();
    }
}
