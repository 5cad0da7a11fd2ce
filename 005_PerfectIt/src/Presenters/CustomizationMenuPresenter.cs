/*
 * Edits the currently selected style from a customization menu. Each public action looks up the
 * style held in styleId through the style service and passes it through the customization
 * preparer. It then sends one or more create or update commands to the service and returns the
 * updated StyleDefinition or a Failure. A missing style yields StyleDoesNotExist, and exceptions
 * raised along the way come back as a Failure instead of being thrown. The static Extract helpers
 * turn free menu text into option and preference values by whole-word regex matching against the
 * check type's option and preference values.
 */
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using TorvoTor.PerfectIt.StyleSheetEditor.Helpers;
using TorvoTor.PerfectIt.StyleSheetEditor.Presenters;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;

using LanguageExt;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using static LanguageExt.Prelude;

namespace PerfectIt.Presenters
{
	public class CustomizationMenuPresenter
	{
		private static LoggerAdapter log = LogManagerAdapter.GetLogger(typeof(CustomizationMenuPresenter));
		/// <summary>
		/// Not readonly so SetStyle can retarget the presenter; every action reads it at call time,
		/// so a change affects only later calls.
		/// </summary>
		private StyleId styleId;
		private readonly IStyleCustomizationPreparer preparer;
		private readonly IStyleService service;

		public CustomizationMenuPresenter(IStyleService service, StyleId styleId, IStyleCustomizationPreparer styleCustomizationPreparer)
		{
			log.TraceEnter(new LogValue(nameof(service), service),
				new LogValue(nameof(styleId), styleId), new LogValue(nameof(styleCustomizationPreparer), styleCustomizationPreparer));
			try
			{
				this.service = service;
				this.styleId = styleId;
				preparer = styleCustomizationPreparer;
			}
			catch (Exception ex)
			{
				log.TraceLeave(exception: ex);
				throw;
			}
			log.TraceLeave();
		}

		public Either<Failure, StyleDefinition> AddAlwaysPreferChoice(CheckId checkId, SearchTerm textToFind, ReplaceTerm textToReplace)
		{
			log.TraceEnter(new LogValue(nameof(checkId), checkId), new LogValue(nameof(textToFind), textToFind), new LogValue(nameof(textToReplace), textToReplace));
			Either<Failure, StyleDefinition> result;
			try
			{
				// Exceptions from lookup, preparation or commands, including the throwing First,
				// Single and SingleOrDefault calls in the helpers, become a Left Failure here; the
				// outer catch only logs and rethrows whatever escapes this block.
				try
				{
					result = service.GetStyle(styleId).Match(
						Some: style => CreateAlwaysPreferChoice(style, checkId, textToFind, textToReplace),
						None: () => StylesFailure.StyleDoesNotExist);
				}
				catch (Exception exception)
				{
					result = new Failure(exception);
				}
			}
			catch (Exception ex)
			{
				log.TraceLeave(exception: ex);
				throw;
			}
			log.TraceLeave(returnValue: result);
			return result;
		}

		/// <summary>
		/// Written as an Either query, so a Left from Prepare skips the command. The choice is
		/// created against the prepared style's id (st.Item1.Id), not styleId, with an empty group,
		/// instructions and annotations and all three flags false.
		/// </summary>
		private Either<Failure, StyleDefinition> CreateAlwaysPreferChoice(StyleDefinition styleDefinition, CheckId checkId, SearchTerm textToFind, ReplaceTerm textToReplace) =>

			from st in preparer.Prepare(styleDefinition)
			from result in service.ProcessCommand(
				service.NewCreateStyleChoiceCommand(
					StyleChoiceGroup.Empty,
					st.Item1.Id,
					checkId,
					textToFind,
					textToReplace,
					StyleInstructions.Empty,
					false,
					false,
					false,
					StyleAnnotations.Empty))
			select result;

		/// <summary>
		/// Routes to the private ModifyAlwaysPreferPrefix, which rewrites the check's standard
		/// options through AddAlwaysPrefferedPrefix.
		/// </summary>
		public Either<Failure, StyleDefinition> ModifyAlwaysPreferSetting(CheckId checkId, string preferredPreference)
		{
			log.TraceEnter(new LogValue(nameof(checkId), checkId), new LogValue(nameof(preferredPreference), preferredPreference));
			Either<Failure, StyleDefinition> result;
			try
			{
				try
				{
					result = service.GetStyle(styleId).Match(
						Some: style => ModifyAlwaysPreferPrefix(style, checkId, preferredPreference),
						None: () => StylesFailure.StyleDoesNotExist);
				}
				catch (Exception exception)
				{
					result = new Failure(exception);
				}
			}
			catch (Exception ex)
			{
				log.TraceLeave(exception: ex);
				throw;
			}
			log.TraceLeave(returnValue: result);
			return result;
		}

		/// <summary>
		/// Updates a custom option keyed by the parenthesised prefix from ExtractKeyPreference,
		/// such as ";(re);". If the style has no rules for the check, the prepared style is
		/// returned unchanged and no command is sent. If rules exist but no custom option key
		/// matches under PrefixHelper.IsPrefixValuesSame, a Processing failure is returned. A match
		/// keeps its instructions, annotations and unique id.
		/// </summary>
		private Either<Failure, StyleDefinition> ModifyAlwaysPreferSetting(StyleDefinition styleDefinition, CheckId checkId, string preferred) =>
			from st in preparer.Prepare(styleDefinition)
			let value = ExtractKeyPreference(checkId, preferred)
			from rules in st.Item1.Rules.Find(checkId).Match(
				Some: rules =>
				{
					var o = rules.CustomOptions.Find(e => PrefixHelper.IsPrefixValuesSame(e.Key.Value, value.Item1));

					return o.Match(
						None: () => new Failure($"Unable to find a prefix: {value.Item1}", FailureType.Processing),
						Some: e => service.ProcessCommand(service.NewUpdateStyleCustomOptionCommand(
							st.Item1.Id,
							checkId,
							value.Item1,
							value.Item2.Value.Key,
							e.Instructions,
							e.Annotations,
							e.UniqueId)));
				},
				None: () => st.Item1)

			select rules;

		/// <summary>
		/// Routes to the private ModifyAlwaysPreferSetting, which updates a prefix-keyed custom
		/// option.
		/// </summary>
		public Either<Failure, StyleDefinition> ModifyAlwaysPreferPrefix(CheckId checkId, string preferredPreference)
		{
			log.TraceEnter(new LogValue(nameof(checkId), checkId), new LogValue(nameof(preferredPreference), preferredPreference));
			Either<Failure, StyleDefinition> result;
			try
			{
				try
				{
					result = service.GetStyle(styleId).Match(
						Some: style => ModifyAlwaysPreferSetting(style, checkId, preferredPreference),
						None: () => StylesFailure.StyleDoesNotExist);
				}
				catch (Exception exception)
				{
					result = new Failure(exception);
				}
			}
			catch (Exception ex)
			{
				log.TraceLeave(exception: ex);
				throw;
			}
			log.TraceLeave(returnValue: result);
			return result;
		}

		private Either<Failure, StyleDefinition> ModifyAlwaysPreferPrefix(StyleDefinition styleDefinition, CheckId checkId, string preferredPreference) =>
			from st in preparer.Prepare(styleDefinition)
			from result in AddAlwaysPrefferedPrefix(st.Item1, checkId, preferredPreference)
			select result;

		/// <summary>
		/// Sets one preference on the check's standard options. The unique id of each stored entry
		/// is reused so that existing entries are updated.
		/// </summary>
		private Either<Failure, StyleDefinition> AddAlwaysPrefferedPrefix(
			StyleDefinition styleDefinition, CheckId checkId, string value)
		{
			var options = CheckTypes.GetById(checkId).IfNone(CheckType.Empty).Options;
			var rules = styleDefinition.Rules;
			var rulesOption = rules.Find(checkId);
			var optionsList = rulesOption.Match(
				Some: r => r.Options,
				None: () => Lst<StyleOption>.Empty);
			var key = string.Empty;

			// For these two checks the text names both an option and a preference. The options are
			// narrowed to the named one and only the preference word is matched. For any other
			// check the whole text, trimmed and ignoring case, must equal a preference value.
			if (checkId == CheckTypes.CompoundWords.Id || checkId == CheckTypes.NumCharacters.Id)
			{
				var prefix = ExtractOptionPreference(checkId, value);
				options = options.Filter(e => e.Value.ToLower() == prefix.Item1);
				key = prefix.Item2;
			}
			else
			{
				key = value;
			}

			// Throws if options is empty, for example when no option name was found in the text
			// and the filter kept nothing, or if zero or several preferences equal key. The public
			// wrapper returns that as a Failure.
			var preference = GetCheckPreferenceForValue(options, key);

			Either<Failure, StyleDefinition> result = default(Either<Failure, StyleDefinition>);
			// Every remaining option receives the same preference key, taken from the first
			// option's preference list. The loop stops at the first Left, which is what gets
			// returned.
			foreach (var option in options)
			{
				// Returns null when the style has no stored entry for this option key; the unique
				// id is then 0, and the command adds the entry.
				var current = optionsList.SingleOrDefault(e => e.Key == option.Key);
				result = service.ProcessCommand(service.NewUpdateStyleOptionCommand(
					styleDefinition.Id,
					checkId,
					option.Key,
					preference.Value.Key,
					StyleInstructions.Empty,
					StyleAnnotations.Empty,
					current?.UniqueId ?? 0));

				if (result.IsLeft)
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Compares trimmed, lowercased text, so " Hyphenated " equals "hyphenated". Only the first
		/// option's preferences are searched.
		/// </summary>
		private static CheckPreferenceType GetCheckPreferenceForValue(IEnumerable<CheckOptionType> options, string value)
		{
			var checkOptionType = options.First();
			var lst = checkOptionType.Preferences;
			var v = lst.Single(e =>
			{
				var p = e.Value;
				return p.Value.ToLower().Trim() == value.ToLower().Trim();
			});
			return v;
		}
		public Either<Failure, StyleDefinition> AddNeverFindChoice(CheckId checkId, SearchTerm neverFindText)
		{
			log.TraceEnter(new LogValue(nameof(checkId), checkId), new LogValue(nameof(neverFindText), neverFindText));
			Either<Failure, StyleDefinition> result;
			try
			{
				var _checkId = checkId;
				var _text = neverFindText;
				try
				{
					result = service.GetStyle(styleId).Match(
						Some: style => CreateNeverFindChoice(style, _checkId, _text),
						None: () => StylesFailure.StyleDoesNotExist);
				}
				catch (Exception exception)
				{
					result = new Failure(exception);
				}
			}
			catch (Exception ex)
			{
				log.TraceLeave(exception: ex);
				throw;
			}
			log.TraceLeave(returnValue: result);
			return result;
		}

		/// <summary>
		/// Same as CreateAlwaysPreferChoice except that the replacement is empty and the third flag
		/// is true.
		/// </summary>
		private Either<Failure, StyleDefinition> CreateNeverFindChoice(StyleDefinition styleDefinition, CheckId checkId, SearchTerm textToFind) =>

			from st in preparer.Prepare(styleDefinition)
			from result in service.ProcessCommand(
				service.NewCreateStyleChoiceCommand(
					StyleChoiceGroup.Empty,
					st.Item1.Id,
					checkId,
					textToFind,
					ReplaceTerm.Empty,
					StyleInstructions.Empty,
					false,
					false,
					true,
					StyleAnnotations.Empty))
			select result;

		public void SetStyle(StyleId styleId)
		{
			log.TraceEnter(new LogValue(nameof(styleId), styleId));
			try
			{
				this.styleId = styleId;
			}
			catch (Exception ex)
			{
				log.TraceLeave(exception: ex);
				throw;
			}
			log.TraceLeave();
		}

		/// <summary>
		/// Returns the custom option key built from the parenthesised part of the text, paired with
		/// the preference named in the text.
		/// </summary>
		public static (string, CheckPreferenceType) ExtractKeyPreference(CheckId checkId, string preferredPreference)
		{
			log.TraceEnter(new LogValue(nameof(checkId), checkId), new LogValue(nameof(preferredPreference), preferredPreference));
			(string, CheckPreferenceType) result;
			try
			{
				var checkType = CheckTypes.GetById(checkId);
				var options = checkType.IfNone(CheckType.Empty).Options.First().Preferences;
				// The greedy pattern spans from the first "(" to the last ")". For example "always
				// (re) hyphenated" gives "re" and then key ";(re);". Text without parentheses
				// gives an empty value and key ";();".
				var value = Regex.Match(preferredPreference, @"(\(.*\))").Value.Replace("(", string.Empty).Replace(")", string.Empty).Replace(";", string.Empty).Trim();
				var key = $";({value});";
				// The pattern holds the lowercased preference value, but preferredPreference is
				// not lowercased, so only lowercase occurrences match. The value must be separated
				// by whitespace from other text, so text that is only the word does not match.
				// When nothing matches, an empty string is passed to FromValue.
				var pref = GetCheckPreferenceForValue(@"(^{0}\s+|\s+{0}\s+|\s+{0}$)", options, preferredPreference);
				result = (key, CheckPreferenceTypeExtensions.FromValue(options, pref));
			}
			catch (Exception ex)
			{
				log.TraceLeave(exception: ex);
				throw;
			}
			log.TraceLeave(returnValue: result);
			return result;
		}

		/// <summary>
		/// Splits menu text into a lowercased option value and a lowercased preference value.
		/// Either part is an empty string when it is not found.
		/// </summary>
		public static (string, string) ExtractOptionPreference(CheckId checkId, string text)
		{
			log.TraceEnter(new LogValue(nameof(checkId), checkId), new LogValue(nameof(text), text));
			(string, string) result;
			try
			{
				var checkType = string.Empty;
				var valueType = string.Empty;
				var checkOption = CheckTypes.GetById(checkId);
				var options = checkOption.IfNone(CheckType.Empty).Options;
				var formatString = @"(^{0}\s+|\s+{0}\s+|\s+{0}$)";
				var valueFormat = @"(^{0}\s+|\s+{0}\s+|\s+{0}$)";

				if (checkId == CheckTypes.CompoundWords.Id)
				{
					valueFormat = formatString;
				}
				// The first option whose lowercased value appears as a word in the text wins, and
				// its preferences are then searched the same way. Example: text "prefix re
				// hyphenated", an option valued "Prefix" and a preference "Hyphenated" give
				// ("prefix", "hyphenated").
				foreach (var optionType in options)
				{
					var idToLower = optionType.Value.ToLower();
					var textToLower = text.ToLower();
					var isMatch = Regex.IsMatch(textToLower, string.Format(formatString, idToLower));
					if (isMatch)
					{
						checkType = idToLower;
						valueType = GetCheckPreferenceForValue(valueFormat, optionType.Preferences, textToLower);
						break;
					}
				}
				result = (checkType, valueType);
			}
			catch (Exception ex)
			{
				log.TraceLeave(exception: ex);
				throw;
			}
			log.TraceLeave(returnValue: result);
			return result;
		}

		/// <summary>
		/// Returns the first preference, in list order, whose lowercased value fits the pattern in
		/// value, or an empty string. Values are placed into the pattern without escaping, so any
		/// regex characters in them act as pattern syntax.
		/// </summary>
		private static string GetCheckPreferenceForValue(string stringFormat, Lst<CheckPreferenceType> list, string value)
		{
			string result = string.Empty;
			foreach (var pref in list)
			{
				var text = pref.Value.Value.ToLower();
				var isMatch = Regex.IsMatch(value, string.Format(stringFormat, text));
				if (isMatch)
				{
					result = text;
					break;
				}
			}
			return result;
		}
	}
}
