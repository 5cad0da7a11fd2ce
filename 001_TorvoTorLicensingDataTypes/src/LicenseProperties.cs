namespace TorvoTor.Licensing.DataTypes
{
    /// <summary>
    /// Base of the extra properties a licence may carry (for example an expiry date); callers cast
    /// to the kind they expect.
    /// </summary>
    public abstract class LicenseProperties
    {
    }
}
