// Stand-in for Microsoft.Office.Core (office.dll, the Office shared interop, not served here):
// the document property lists a Word document carries, and the shape-type enum.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    /// <summary>One named document property.</summary>
    public class DocumentProperty
    {
        public DocumentProperty(string name, object value) { Name = name; Value = value; }

        public string Name { get; }

        public object Value { get; set; }
    }

    /// <summary>A list of document properties, looked up by name (case-insensitive, as Word does).</summary>
    public class DocumentProperties : IEnumerable<DocumentProperty>
    {
        private readonly List<DocumentProperty> items = new List<DocumentProperty>();

        public DocumentProperties(params string[] names)
        {
            foreach (var name in names)
                items.Add(new DocumentProperty(name, string.Empty));
        }

        /// <summary>The property of that name; a new one is added when it isn't there yet.</summary>
        public DocumentProperty this[string name]
        {
            get
            {
                var property = items.FirstOrDefault(p => string.Equals(p.Name, name, System.StringComparison.OrdinalIgnoreCase));
                if (property == null)
                {
                    property = new DocumentProperty(name, string.Empty);
                    items.Add(property);
                }
                return property;
            }
        }

        public IEnumerator<DocumentProperty> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum MsoShapeType { msoShapeTypeMixed = -2, msoAutoShape = 1, msoPicture = 13, msoTextBox = 17 }
}
