/*
 * Extension helpers for rectangular two-dimensional arrays: reading rows, copying rows in, mapping
 * cells, and converting between rectangular and row-per-array forms. Row reads go through Slice
 * and row writes through UpdateRow, so they share the same bounds rules. CombineRows and To2DArray
 * are inverses: SortTogether reads the matching rows of two to four arrays as tuples, sorts the
 * tuples, and writes them back into new arrays, so rows stay aligned across the arrays. The
 * ElementAtOrError and SetElementAtOrError methods rethrow any indexing failure as an
 * ArgumentOutOfRangeException that names the parameter and the caller's line and file.
 */
namespace TorvoTor.Utilities
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Linq;
	using DataTypes;

	public static class ArrayExtensions
	{
		/// <summary>
		/// Yields one lazy Slice per row, so each row is read only when the caller enumerates it.
		/// </summary>
		public static IEnumerable<IEnumerable<T>> ToJagged<T>(this T[,] array)
		{
			for (int i = 0; i <= array.GetUpperBound(0); i++)
				yield return array.Slice<T>(i);
		}

		/// <summary>
		/// Each lazy row is turned into an array, which gives one inner array per row, all of the
		/// same length.
		/// </summary>
		public static T[][] ToJaggedArray<T>(this T[,] array) =>
			array.ToJagged().Map(a => a.ToArray()).ToArray();

		/// <summary>
		/// A null array or a row outside the first dimension yields an empty sequence instead of
		/// throwing.
		/// </summary>
		public static IEnumerable<T> Slice<T>(this T[,] array, int row)
		{
			if (array == null || array.GetUpperBound(0) < row || array.GetLowerBound(0) > row)
				yield break;

			for (int i = 0; i <= array.GetUpperBound(1); i++)
				yield return array[row, i];
		}

		/// <summary>
		/// Writes into the given array and returns that same array, so callers can either chain the
		/// call or ignore the result. A null array, a null value or a row out of range leaves the
		/// array unchanged.
		/// </summary>
		public static T[,] UpdateRow<T>(this T[,] array, int row, T[] value)
		{
			if (array == null || value == null || array.GetUpperBound(0) < row || array.GetLowerBound(0) > row)
				return array;

			int length = array.GetLength(1);
			// Copies only as many cells as both sides have. With 3 columns and a 5-element value,
			// only 3 cells are written. With a 2-element value, the third cell keeps its old
			// content.
			length = value.Length < length ? value.Length : length;

			for (int i = 0; i < length; i++)
				array[row, i] = value[i];

			return array;
		}

		/// <summary>
		/// Returns default(T) instead of throwing when the array is null or either index is outside
		/// its dimension.
		/// </summary>
		public static T ElementAtOrDefault<T>(this T[,] array, int row, int column)
		{
			if (array == null || array.GetUpperBound(0) < row || array.GetLowerBound(0) > row
				|| array.GetUpperBound(1) < column || array.GetLowerBound(1) > column)
				return default(T);

			return array[row, column];
		}
		
		/// <summary>
		/// Builds a new array of the same shape, filled row by row, and leaves the source
		/// untouched. A null source gives null.
		/// </summary>
		public static TResult[,] Map<TSource, TResult>(this TSource[,] source, Func<TSource, TResult> mapper)
		{
			if (source == null)
				return null;

			int rowCount = source.GetLength(0);
			int colCount = source.GetLength(1);
			var result = new TResult[rowCount, colCount];

			for (int row = 0; row < rowCount; row++)
			{
				for (int col = 0; col < colCount; col++)
				{
					result[row, col] = mapper(source[row, col]);
				}
			}

			return result;
		}

		/// <summary>
		/// The row count comes from the first array only. A row index that is missing in another
		/// array makes Slice return nothing, so that tuple slot is an empty array, and extra rows
		/// in the other arrays are ignored.
		/// </summary>
		public static IEnumerable<(T1[], T2[])> CombineRows<T1, T2>(T1[,] a, T2[,] b)
		{
			for (int i = 0; i < a.GetLength(0); i++)
				yield return (a.Slice<T1>(i).ToArray(), b.Slice<T2>(i).ToArray());
		}

		public static IEnumerable<(T1[], T2[], T3[])> CombineRows<T1, T2, T3>(T1[,] a, T2[,] b, T3[,] c)
		{
			for (int i = 0; i < a.GetLength(0); i++)
				yield return (a.Slice<T1>(i).ToArray(), b.Slice<T2>(i).ToArray(), c.Slice<T3>(i).ToArray());
		}

		public static IEnumerable<(T1[], T2[], T3[], T4[])> CombineRows<T1, T2, T3, T4>(T1[,] a, T2[,] b, T3[,] c, T4[,] d)
		{
			for (int i = 0; i < a.GetLength(0); i++)
				yield return (a.Slice<T1>(i).ToArray(), b.Slice<T2>(i).ToArray(), c.Slice<T3>(i).ToArray(), d.Slice<T4>(i).ToArray());
		}

		/// <summary>
		/// The width is the length of the first non-null row. For rows {1,2}, {3} and {4,5,6}, the
		/// result is 3x2: [1,2], [3,0], [4,5]. Longer rows are cut, shorter rows are padded with
		/// default values, and a null row stays all default because UpdateRow skips it.
		/// </summary>
		public static T[,] To2DArray<T>(this IEnumerable<T[]> values)
		{
			// Reuses the input when it is already an array, so the sequence is enumerated at most
			// once.
			var array = values as T[][] ?? values.ToArray();
			int numRows = array.Length;
			int numColumns = GetColLengths(array);

			var result = new T[numRows, numColumns];
			for (int i = 0; i < numRows; i++)
				result = result.UpdateRow(i, array[i]);

			return result;
		}

		/// <summary>
		/// Each tuple slot becomes its own array, with its own width taken from the first non-null
		/// entry in that slot.
		/// </summary>
		public static (T1[,], T2[,]) To2DArray<T1, T2>(this IEnumerable<(T1[], T2[])> values)
		{
			var array = values as (T1[], T2[])[] ?? values.ToArray();
			int numRows = array.Length;
			(int columns1, int columns2) = GetColLengths(array);

			var result1 = new T1[numRows, columns1];
			var result2 = new T2[numRows, columns2];

			for (int i = 0; i < numRows; i++)
			{
				result1 = result1.UpdateRow(i, array[i].Item1);
				result2 = result2.UpdateRow(i, array[i].Item2);
			}

			return (result1, result2);
		}

		public static (T1[,], T2[,], T3[,]) To2DArray<T1, T2, T3>(this IEnumerable<(T1[], T2[], T3[])> values)
		{
			var array = values as (T1[], T2[], T3[])[] ?? values.ToArray();
			int numRows = array.Length;
			(int columns1, int columns2, int columns3) = GetColLengths(array);

			var result1 = new T1[numRows, columns1];
			var result2 = new T2[numRows, columns2];
			var result3 = new T3[numRows, columns3];

			for (int i = 0; i < array.Length; i++)
			{
				result1 = result1.UpdateRow(i, array[i].Item1);
				result2 = result2.UpdateRow(i, array[i].Item2);
				result3 = result3.UpdateRow(i, array[i].Item3);
			}

			return (result1, result2, result3);
		}

		public static (T1[,], T2[,], T3[,], T4[,]) To2DArray<T1, T2, T3, T4>(this IEnumerable<(T1[], T2[], T3[], T4[])> values)
		{
			var array = values as (T1[], T2[], T3[], T4[])[] ?? values.ToArray();
			int numRows = array.Length;
			(int columns1, int columns2, int columns3, int columns4) = GetColLengths(array);

			var result1 = new T1[numRows, columns1];
			var result2 = new T2[numRows, columns2];
			var result3 = new T3[numRows, columns3];
			var result4 = new T4[numRows, columns4];

			for (int i = 0; i < array.Length; i++)
			{
				result1 = result1.UpdateRow(i, array[i].Item1);
				result2 = result2.UpdateRow(i, array[i].Item2);
				result3 = result3.UpdateRow(i, array[i].Item3);
				result4 = result4.UpdateRow(i, array[i].Item4);
			}

			return (result1, result2, result3, result4);
		}

		public static int GetColLengths<T>(T[][] values) =>
			values.FirstOrDefault(a => a != null)?.Length ?? 0;

		/// <summary>
		/// FirstOrDefault on value tuples returns a default tuple whose items are null when no
		/// match exists, so ?. then gives 0 columns for that slot.
		/// </summary>
		public static (int, int) GetColLengths<T1, T2>((T1[], T2[])[] values) =>
			(
				values.FirstOrDefault(a => a.Item1 != null).Item1?.Length ?? 0,
				values.FirstOrDefault(a => a.Item2 != null).Item2?.Length ?? 0
			);

		public static (int, int, int) GetColLengths<T1, T2, T3>((T1[], T2[], T3[])[] values) =>
			(
				values.FirstOrDefault(a => a.Item1 != null).Item1?.Length ?? 0,
				values.FirstOrDefault(a => a.Item2 != null).Item2?.Length ?? 0,
				values.FirstOrDefault(a => a.Item3 != null).Item3?.Length ?? 0
			);

		public static (int, int, int, int) GetColLengths<T1, T2, T3, T4>((T1[], T2[], T3[], T4[])[] values) =>
			(
				values.FirstOrDefault(a => a.Item1 != null).Item1?.Length ?? 0,
				values.FirstOrDefault(a => a.Item2 != null).Item2?.Length ?? 0,
				values.FirstOrDefault(a => a.Item3 != null).Item3?.Length ?? 0,
				values.FirstOrDefault(a => a.Item4 != null).Item4?.Length ?? 0
			);

		/// <summary>
		/// The key selector sees whole row tuples, so it can sort by any cell of any array. OrderBy
		/// keeps equal keys in their original order, and the result is freshly built arrays.
		/// </summary>
		public static (T1[,], T2[,]) SortTogether<T1, T2, TKey>(T1[,] a, T2[,] b, Func<(T1[], T2[]), TKey> keySelector, IComparer<TKey> comparer) =>
			CombineRows(a, b).OrderBy(keySelector, comparer).To2DArray();

		public static (T1[,], T2[,], T3[,]) SortTogether<T1, T2, T3, TKey>(T1[,] a, T2[,] b, T3[,] c, Func<(T1[], T2[], T3[]), TKey> keySelector, IComparer<TKey> comparer) =>
			CombineRows(a, b, c).OrderBy(keySelector, comparer).To2DArray();

		public static (T1[,], T2[,], T3[,], T4[,]) SortTogether<T1, T2, T3, T4, TKey>(T1[,] a, T2[,] b, T3[,] c, T4[,] d, Func<(T1[], T2[], T3[], T4[]), TKey> keySelector, IComparer<TKey> comparer) =>
			CombineRows(a, b, c, d).OrderBy(keySelector, comparer).To2DArray();

		
		/// <summary>
		/// memberName is only used for the message. lineNumber and file are filled at the call
		/// site, and only the file name part of the path is shown.
		/// </summary>
		public static T ElementAtOrError<T>(this T[] array
			, int index
			, string memberName = null
			, [CallerLineNumber] int lineNumber = 0
			, [CallerFilePath] string file = ""
		)
		{
			try
			{
				return array[index];
			}
			catch (Exception ex)
			{
				throw new ArgumentOutOfRangeException(
					$"Out of bounds exception in parameter: '{memberName}' at position '{index}'. "
					+ $"'{memberName}' array length: {array.Length}."
					+ $" [Line: {lineNumber}, File: {Path.GetFileName(file)}]"
					, ex
				);
			}
		}
		
		public static T ElementAtOrError<T>(this T[,] array
			, int row
			, int column
			, string memberName = null
			, [CallerLineNumber] int lineNumber = 0
			, [CallerFilePath] string file = ""
		)
		{
			try
			{
				return array[row, column];
			}
			catch (Exception ex)
			{
				throw new ArgumentOutOfRangeException(
					$"Out of bounds exception in parameter '{memberName}' at row '{row}' or column '{column}'."
						+ $" '{memberName}' array length (width: {array.GetLength(0)}, height: {array.GetLength(1)})." 
						+ $" [Line: {lineNumber}, File: {Path.GetFileName(file)}]"
					, ex
				);
			}
		}

		/// <summary>
		/// Same wrapping as ElementAtOrError, but for writes. The assignment either succeeds or
		/// throws; it never leaves a partial write.
		/// </summary>
		public static void SetElementAtOrError<T>(this T[] array
			, int index
			, T value
			, string memberName = null
			, [CallerLineNumber] int lineNumber = 0
			, [CallerFilePath] string file = ""
		)
		{
			try
			{
				array[index] = value;
			}
			catch (Exception ex)
			{
				throw new ArgumentOutOfRangeException(
					$"Out of bounds exception while setting parameter '{memberName}' at position '{index}'. "
					+ $"'{memberName}' array length: {array.Length}."
					+ $" [Line: {lineNumber}, File: {Path.GetFileName(file)}]"
					, ex
				);
			}
		}

		/// <summary>
		/// The two-dimensional form of the setter, with the row and column in the message.
		/// </summary>
		public static void SetElementAtOrError<T>(this T[,] array
			, int row
			, int column
			, T value
			, string memberName = null
			, [CallerLineNumber] int lineNumber = 0
			, [CallerFilePath] string file = ""
		)
		{
			try
			{
				array[row, column] = value;
			}
			catch (Exception ex)
			{
				throw new ArgumentOutOfRangeException(
					$"Out of bounds exception while setting parameter '{memberName}' at row '{row}' or column '{column}'."
						+ $" '{memberName}' array length (width: {array.GetLength(0)}, height: {array.GetLength(1)})."
						+ $" [Line: {lineNumber}, File: {Path.GetFileName(file)}]"
					, ex
				);
			}
		}

	}
}
