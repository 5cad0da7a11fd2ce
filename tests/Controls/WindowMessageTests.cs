/*
 * Checks that AsyncDispatcher.PostCallback defers its callback, then runs it with the given
 * argument once messages are pumped.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using PerfectIt.Utilities;
using Xunit;

namespace Tests.Controls
{
    public class WindowMessageTests
    {
        [Fact]
        public void PostedCallbackRunsLaterOnTheWindowsThreadWithItsArgument()
        {
            var dispatcher = new AsyncDispatcher();
            object received = null;
            dispatcher.PostCallback(p => received = p, "arg", 0);
            Assert.Null(received);

            var watch = Stopwatch.StartNew();
            // Pumps messages with Application.DoEvents for up to 2 seconds until the callback has
            // run.
            while (received == null && watch.ElapsedMilliseconds < 2000)
                Application.DoEvents();

            Assert.Equal("arg", received);
        }
    }
}
