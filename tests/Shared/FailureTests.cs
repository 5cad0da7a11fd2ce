/*
 * Pins Failure equality and the helpers that turn thrown or faulted work into Left values, passing
 * each exception to a handler while successes pass through as Right.
 */
using System;
using System.Threading.Tasks;
using LanguageExt;
using TorvoTor.DataTypes;
using Xunit;
using static LanguageExt.Prelude;
using UtilityHelpers = TorvoTor.Utilities.ExceptionHelpers;

namespace Tests.Shared
{
    public class FailureTests
    {
        /// <summary>
        /// Typed to return int, so a throwing call fits a Func&lt;int&gt; and gives an Either of
        /// int.
        /// </summary>
        private static int Throw(Exception e) => throw e;

        [Fact]
        public void FailuresAreEqualByMessageAndType()
        {
            // Error is the default type, equal values hash alike, and a different type or message
            // makes two failures unequal.
            Assert.Equal(Failure.New("a", FailureType.Error), Failure.New("a"));
            Assert.Equal(Failure.New("a").GetHashCode(), new Failure("a", FailureType.Error).GetHashCode());
            Assert.NotEqual(Failure.New("a", FailureType.Warning), Failure.New("a"));
            Assert.NotEqual(Failure.New("b"), Failure.New("a"));
            // Built from an exception: its message, always an Error.
            Assert.Equal(Failure.New("bad"), Failure.New(new InvalidOperationException("bad")));
        }

        [Fact]
        public void ThrownExceptionsBecomeLeftsAndReachTheHandler()
        {
            Exception seen = null;
            // The exception becomes a Left carrying its message, and the handler receives the
            // exception itself.
            var left = UtilityHelpers.TryRunProcess(e => seen = e, () => Throw(new InvalidOperationException("boom")));
            Assert.Equal(Left<Failure, int>(Failure.New("boom")), left);
            Assert.IsType<InvalidOperationException>(seen);

            seen = null;
            // Without a throw the action gives Right unit and the handler is never called.
            Assert.Equal(Right<Failure, Unit>(unit), UtilityHelpers.TryRunProcess(e => seen = e, () => { }));
            Assert.Null(seen);

            // A Try that returns a Left passes it through unchanged.
            var inner = Try(() => Left<Failure, int>(Failure.New("inner")));
            Assert.Equal(Left<Failure, int>(Failure.New("inner")), UtilityHelpers.ToFailureEither(inner));
            Assert.Equal(Left<Failure, int>(Failure.New("x")), UtilityHelpers.ToFailureEither(Try<int>(() => throw new Exception("x"))));

            var calls = 0;
            Assert.Equal(Left<Failure, int>(Failure.New("y")), UtilityHelpers.ToFailureEither(Try<int>(() => throw new Exception("y")), _ => calls++));
            Assert.Equal(Right<Failure, int>(5), UtilityHelpers.ToFailureEither(Try(() => 5), _ => calls++));
            // The handler ran once, for the throwing Try only.
            Assert.Equal(1, calls);
            Action action = () => calls = 10;
            // ToFunc turns the action into a function returning unit that runs the action when
            // called.
            Assert.Equal(unit, UtilityHelpers.ToFunc(action)());
            Assert.Equal(10, calls);
        }

        [Fact]
        public async Task AsyncProcessesTurnFaultsIntoLefts()
        {
            var calls = 0;
            Assert.Equal(Left<Failure, Unit>(Failure.New("a")),
                await UtilityHelpers.TryRunProcess(_ => calls++, async () => { await Task.Yield(); throw new Exception("a"); }));
            Assert.Equal(Right<Failure, int>(2), await UtilityHelpers.TryRunProcess(_ => calls++, () => Task.FromResult(2)));
            Assert.Equal(Left<Failure, Unit>(Failure.New("b")), await UtilityHelpers.TryTaskRun(_ => calls++, () => throw new Exception("b")));
            Assert.Equal(Right<Failure, int>(3), await UtilityHelpers.TryTaskRun(_ => calls++, () => 3));
            Assert.Equal(Left<Failure, int>(Failure.New("c")),
                await UtilityHelpers.TryTaskRun<int>(_ => calls++, async () => { await Task.Yield(); throw new Exception("c"); }));
            // Three failures give three handler calls; the successes never call it.
            Assert.Equal(3, calls);
        }
    }
}
