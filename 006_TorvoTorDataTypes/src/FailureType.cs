namespace TorvoTor.DataTypes
{
    /// <summary>
    /// The severity, or kind, of a <see cref="Failure"/>.
    /// </summary>
    public enum FailureType
    {
        Error,
        UnexpectedError,
        UserError,
        Warning,
        Processing,
        Cancelled
    }
}
