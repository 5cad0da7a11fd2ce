using System.Collections.Generic;
using System.Linq;

using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

using Settings = PerfectIt.Preferences.UserPreferences;

namespace PerfectIt.MultiDoc.Results
{
	/// <summary>
	/// Holds the display and run options for a multi-document check, built from the user's settings
	/// by FromProSettings. TextSectionPreferences is created on first read if it is missing, so
	/// reading it never returns null.
	/// </summary>
	public class DefinitionPreferences
	{
		public DefinitionPreferences()
		{
			// Banners is the default only until something assigns RevisionsMode, as
			// FromProSettings does.
			RevisionsMode = RevisionsMode.Banners;
		}

		public string CurrentStyle { get; set; }

		private TextSectionPreferences textSectionPreferences;
		public TextSectionPreferences TextSectionPreferences
		{
			get
			{
				// Lazy creation: if the value was never set, or was set to null, the first read
				// stores a new default instance and returns it.
				return this.textSectionPreferences ?? (this.textSectionPreferences = new TextSectionPreferences());
			}
			set
			{
				this.textSectionPreferences = value;
			}
		}

		public bool JumpError { get; set; }

		public bool JumpLocation { get; set; }

		public RevisionsMode RevisionsMode { get; set; }

		public bool RevisionsModeWarning { get; set; }

		public bool ShowBalloonHelp { get; set; }

		/// <summary>
		/// Holds only the check Ids. It stays null unless assigned, as FromProSettings does.
		/// </summary>
		public List<CheckId> TestsSelected { get; set; }
		/// <summary>
		/// Copies each setting across and keeps only the Id of each selected check. The current
		/// style is stored as its string form.
		/// </summary>
		public static DefinitionPreferences FromProSettings(Settings value, TextSectionPreferences textSectionPreferences)
		{
			return new DefinitionPreferences()
			{
				CurrentStyle = value.CurrentStyle.ToString(),
				ShowBalloonHelp = value.BalloonHelp,
				RevisionsMode = value.RevMode,
				RevisionsModeWarning = value.RevisionsModeWarning,
				JumpError = value.JumpError,
				JumpLocation = value.JumpLocation,
				TextSectionPreferences = textSectionPreferences,
				TestsSelected = value.SelectedChecks.Select(e => e.Id).ToList()
			};
		}
	}
}
