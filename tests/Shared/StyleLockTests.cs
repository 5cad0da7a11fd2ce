using TorvoTor.Licensing.DataTypes;
using Xunit;

namespace Tests.Shared
{
    public class StyleLockTests
    {
        [Fact]
        public void StyleLocksRoundTripThroughOneChar()
        {
            var locks = StyleLockExtensions.CreateStyleLock(true, false, true, false, false, false, false, true);
            Assert.Equal("\u0085", locks.ToChars());
            Assert.Equal(locks, StyleLockExtensions.FromChars(locks.ToChars()));
            Assert.True(locks.HasFlag(StyleLocks.LockedStyles));

            var all = StyleLockExtensions.CreateStyleLock(true, true, true, true, true, true, true, true);
            Assert.Equal(255, (int)StyleLockExtensions.FromChars(all.ToChars()));
            Assert.Equal(StyleLocks.None, StyleLockExtensions.CreateStyleLock(false, false, false, false, false, false, false, false));
            // Only the first char counts; nothing gives None.
            Assert.Equal((StyleLocks)2, StyleLockExtensions.FromChars("\u0002\u00ff"));
            Assert.Equal(StyleLocks.None, StyleLockExtensions.FromChars(""));
            Assert.Equal(StyleLocks.None, StyleLockExtensions.FromChars((string)null));
        }
    }
}
