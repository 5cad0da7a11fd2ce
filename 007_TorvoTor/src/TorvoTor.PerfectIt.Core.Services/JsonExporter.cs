using System.IO;
using Newtonsoft.Json;

namespace TorvoTor.PerfectIt.Core.Services;

/// <summary>
/// Writes the regression harness's results next to the documents it checked.
/// </summary>
internal static class JsonExporter
{
    /// <summary>The entries, as indented JSON, in results.json in <paramref name="directory"/>.</summary>
    public static void WriteJsonFile(string directory, EntryCollection results)
    {
        Directory.CreateDirectory(directory);
        File.WriteAllText(Path.Combine(directory, "results.json"), JsonConvert.SerializeObject(results.GetEntries(), Formatting.Indented));
    }
}
