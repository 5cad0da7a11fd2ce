/*
 * Copies the found text and location counts of one Issue into a plain object. Extra locations are
 * kept only as counts, not as the locations themselves.
 */
using System;
using System.Linq;

using TorvoTor.PerfectIt.Core.DataTypes;

namespace PerfectIt.MultiDoc.Results
{
	public class DefinitionTestResult
	{
		public DefinitionTestResult()
		{
		}

		public string MainTextFound { get; set; }

		public string ReverseTextFound { get; set; }

		public int MainLocationsCount { get; set; }

		public int ReverseLocationsCount { get; set; }

		public int ExtraMainLocationsCount { get; set; }

		public int ExtraReverseLocationsCount { get; set; }

		public static DefinitionTestResult FromIssue(Issue value)
		{
			// A null issue gives an empty result, with null texts and all four counts at zero.
			if (value == null)
				return new DefinitionTestResult();
			return new DefinitionTestResult()
			{
				MainTextFound = value.MainTextFound,
				ReverseTextFound = value.ReverseTextFound,
				MainLocationsCount = value.MainLocationsCount,
				ReverseLocationsCount = value.ReverseLocationsCount,
				ExtraMainLocationsCount = value.ExtraMainLocations.Count,
				ExtraReverseLocationsCount = value.ExtraReverseLocations.Count
			};
		}
	}
}
