namespace TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

/// <summary>
/// (Placeholder declaration written by the core helper so the engine compiles before the styles
/// helper's StyleResults is merged; the styles helper's fuller version replaces it.)
/// A style's instructions for one check in the legacy table form.
/// </summary>
public class StyleResults
{
    public string Name { get; set; }
    public string[,] Settings { get; set; } = new string[0, 4];
    public string[,] FindReplace { get; set; } = new string[0, 5];
    public bool BespokeExists { get; set; }
}
