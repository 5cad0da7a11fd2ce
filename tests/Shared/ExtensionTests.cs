/*
 * Pins the shared extension helpers for strings, StringBuilder, Either and Option, and
 * two-dimensional arrays, including whitespace, null, out-of-range rows and the text of error
 * messages.
 */
using System;
using System.Linq;
using System.Text;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.Utilities;
using Xunit;
using static LanguageExt.Prelude;

namespace Tests.Shared
{
    public class ExtensionTests
    {
        [Fact]
        public void StringHelpersReplaceAndFallBack()
        {
            Assert.Equal("a--b", "a.b".Replace('.', "--"));
            // Each '..' becomes one '_', so 'a..b..' gives 'a_b_'.
            Assert.Equal("a_b_", "a..b..".Replace("..", '_'));
            // The argument is a set of characters: either ':' or '*' is enough.
            Assert.True("path:x".ContainsAny(":*"));
            Assert.False("path".ContainsAny(":*"));

            // Whitespace alone has a value but no text; IfNullOrEmpty keeps it while
            // IfNullOrWhiteSpace swaps it.
            Assert.True("  ".HasValue());
            Assert.False("  ".HasAnyText());
            Assert.Equal("  ", "  ".IfNullOrEmpty("x"));
            Assert.Equal("x", "".IfNullOrEmpty("x"));
            Assert.Equal("x", "  ".IfNullOrWhiteSpace(() => "x"));
            // The throwing fallback proves the function is called only for blank text.
            Assert.Equal("v", "v".IfNullOrWhiteSpace(() => throw new Exception("not called")));

            Assert.Equal("Y2Fmw6k=", "café".ToBase64());
            // The two helpers are inverses of each other.
            Assert.Equal("café", "Y2Fmw6k=".FromBase64());

            // A null entry causes no error; 'beta' ends with 'ta' and 'Alpha' contains 'lph'.
            var list = new[] { null, "Alpha", "beta" };
            Assert.True(list.AnyEndWith("ta"));
            Assert.True(list.AnyContain("lph"));
            Assert.False(list.AnyContain("x"));
        }

        [Fact]
        public void StringBuilderAppendsConditionallyAndTrimsEnd()
        {
            var sb = new StringBuilder("ab");
            // Trace: length 2 fails the first test, so the throwing function never runs; the
            // second appends 'c' to give 'abc'; the third sees length 3 and takes its else
            // function, giving 'abcd'.
            sb.AppendIf<string>(b => b.Length > 5, () => throw new Exception("not called"))
              .AppendIf(b => b.Length == 2, () => "c", () => "x")
              .AppendIf(b => b.Length == 2, () => "y", () => "d");
            Assert.Equal("abcd", sb.ToString());

            // Spaces, tabs, CR and LF are trimmed from the end only, and an all-whitespace builder
            // ends empty.
            Assert.Equal("a b", new StringBuilder("a b \t\r\n ").TrimEnd().ToString());
            Assert.Equal("", new StringBuilder("   ").TrimEnd().ToString());
            // On a null reference IsEmpty answers true rather than throwing.
            Assert.True(((StringBuilder)null).IsEmpty());
        }

        [Fact]
        public void EitherAndOptionHelpersFollowThePredicate()
        {
            var odd = Failure.New("odd");
            // 3 fails the even test and gives the supplied Left; 4 passes and comes back as Right.
            Assert.Equal(Left<Failure, int>(odd), 3.ToEither(v => v % 2 == 0, odd));
            Assert.Equal(Right<Failure, int>(4), 4.ToEither(v => v % 2 == 0, odd));
            Assert.Equal(Some(4), 4.ToOption(v => v > 3));
            Assert.True(2.ToOption(v => v > 3).IsNone);
        }

        [Fact]
        public void GridRowsAreSlicedUpdatedAndMapped()
        {
            var grid = new[,] { { 1, 2, 3 }, { 4, 5, 6 } };
            Assert.Equal(new[] { 4, 5, 6 }, grid.Slice(1));
            // A row index past the end gives an empty row, not an exception.
            Assert.Empty(grid.Slice(2));

            // UpdateRow changes the grid in place and returns it; a shorter row changes only the
            // first columns, so 3 stays.
            Assert.Same(grid, grid.UpdateRow(0, new[] { 7, 8 }));
            Assert.Equal(new[] { 7, 8, 3 }, grid.Slice(0));
            // An out-of-range row is ignored without an exception, and reading it gives the
            // default 0.
            grid.UpdateRow(5, new[] { 0 });
            Assert.Equal(0, grid.ElementAtOrDefault(5, 0));
            Assert.Equal(6, grid.ElementAtOrDefault(1, 2));

            var text = grid.Map(v => v.ToString());
            Assert.Equal(new[] { "4", "5", "6" }, text.Slice(1));

            // Width comes from the first non-null row; shorter rows leave defaults.
            var built = new[] { null, new[] { 1, 2 }, new[] { 3 } }.To2DArray();
            Assert.Equal(new[] { 0, 0 }, built.Slice(0));
            Assert.Equal(new[] { 3, 0 }, built.Slice(2));
        }

        [Fact]
        public void OutOfBoundsAccessNamesTheMemberAndPlace()
        {
            var array = new[] { 1, 2 };
            Assert.Equal(2, array.ElementAtOrError(1, "array"));
            var ex = Assert.Throws<ArgumentOutOfRangeException>(() => array.ElementAtOrError(3, "items"));
            // The message names the member, the position, the array length and the calling test
            // file, and keeps the index exception as its inner one.
            Assert.Contains("'items' at position '3'", ex.Message);
            Assert.Contains("length: 2", ex.Message);
            Assert.Contains("ExtensionTests.cs", ex.Message);
            Assert.IsType<IndexOutOfRangeException>(ex.InnerException);

            var grid = new int[2, 3];
            grid.SetElementAtOrError(1, 2, 9, "grid");
            Assert.Equal(9, grid.ElementAtOrError(1, 2, "grid"));
            ex = Assert.Throws<ArgumentOutOfRangeException>(() => grid.SetElementAtOrError(2, 0, 1, "grid"));
            Assert.Contains("row '2' or column '0'", ex.Message);
            // For an int[2,3] the first dimension is reported as width and the second as height.
            Assert.Contains("width: 2, height: 3", ex.Message);
        }
    }
}
