using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace PerfectIt.MultiDoc
{
    /// <summary>
    /// Settings of the multi-document run: the folders whose Word documents are checked and what
    /// is done with each document. Saved as JSON by <see cref="MultiDocController"/>.
    /// </summary>
    public class MultiDocSettingsModel
    {
        /// <summary>Gets or sets the folders whose documents are checked.</summary>
        public List<string> FolderList { get; set; } = new List<string>();

        /// <summary>Gets or sets what is done with each document.</summary>
        public MultiDocTestType TestType { get; set; } = MultiDocTestType.Error;

        /// <summary>Gets the test type as shown to the user.</summary>
        [JsonIgnore]
        public string TestTypeString => TestType.ToString();

        /// <summary>
        /// The Word documents (.doc, .docx) of every listed folder that exists, folder by folder
        /// in name order; Word's "~$" lock files are left out.
        /// </summary>
        public IEnumerable<string> TestFiles() =>
            FolderList.Where(Directory.Exists)
                .SelectMany(folder => Directory.GetFiles(folder)
                    .Where(f => f.EndsWith(".doc", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".docx", StringComparison.OrdinalIgnoreCase))
                    .Where(f => !Path.GetFileName(f).StartsWith("~$", StringComparison.Ordinal))
                    .OrderBy(f => f, StringComparer.OrdinalIgnoreCase));

        /// <summary>
        /// Fills this model from JSON text; values missing from the text are left as they are.
        /// </summary>
        public void FromJson(string json) =>
            JsonConvert.PopulateObject(json, this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
    }
}
