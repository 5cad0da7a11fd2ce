using System;

namespace TorvoTor.Licensing.DataTypes
{
    /// <summary>
    /// The style locks a licence carries, one bit per style setting as
    /// <see cref="StyleLockExtensions.CreateStyleLock"/> sets them; the first bit locks the locked styles.
    /// </summary>
    [Flags]
    public enum StyleLocks
    {
        None = 0,
        LockedStyles = 1
    }
}
