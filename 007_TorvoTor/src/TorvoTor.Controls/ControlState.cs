namespace TorvoTor.Controls
{
    /// <summary>
    /// The look a themed control is drawn in: at rest, under the mouse, pressed, or disabled.
    /// </summary>
    public enum ControlState
    {
        Normal,
        Hover,
        Pressed,
        Disabled
    }
}
