using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>
    /// A Word collection seen through the wrapper: 1-based indexer, Count, First and Last, and enumeration,
    /// each item wrapping the object Word holds.
    /// </summary>
    public abstract class WordCollection<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        protected WordCollection(IEnumerable<T> items)
        {
            this.items = items.ToList();
        }

        /// <summary>The number of items.</summary>
        public int Count => items.Count;

        /// <summary>The item at a 1-based index, as in Word.</summary>
        public T this[int index] => items[index - 1];

        /// <summary>The first item, or null.</summary>
        public T First => items.FirstOrDefault();

        /// <summary>The last item, or null.</summary>
        public T Last => items.LastOrDefault();

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
