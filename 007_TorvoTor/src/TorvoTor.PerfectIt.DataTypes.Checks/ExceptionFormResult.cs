namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// The user's answer on the error form: go on, stop the current job, or leave the add-in.
/// </summary>
public enum ExceptionFormResult
{
    Continue = 0,
    Abort = 1,
    Exit = 2,
}
