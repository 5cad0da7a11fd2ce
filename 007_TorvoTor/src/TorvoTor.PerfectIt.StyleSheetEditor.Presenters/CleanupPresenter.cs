using System.Globalization;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Presenters
{
    /// <summary>
    /// Writes the clean-up form's options into a style's clean-up rules: each option is kept
    /// under its option type's key, with the key of the chosen preference as its value (the
    /// "On" or "Off" preference for a box, the chosen item's key for a list).
    /// </summary>
    public class CleanupPresenter
    {
        private readonly IStyleService styleService;
        private readonly StyleId styleId;

        public CleanupPresenter(IStyleService styleService, StyleId styleId)
        {
            this.styleService = styleService;
            this.styleId = styleId;
        }

        /// <summary>Stores an on/off option as the key of the option's "On" or "Off" preference.</summary>
        public Either<Failure, StyleDefinition> Update(CheckOptionType optionType, bool value)
        {
            var name = value ? "On" : "Off";
            return optionType.Preferences.Find(p => p.Value.Value == name).Match(
                Some: preference => Update(optionType, preference.Key),
                None: () => Failure.New($"The clean-up option '{optionType.Value}' has no '{name}' setting.", FailureType.UserError));
        }

        /// <summary>Stores a list option as the key of the chosen preference.</summary>
        public Either<Failure, StyleDefinition> Update(CheckOptionType optionType, int preferenceKey) =>
            styleService.ProcessCommand(styleService.NewUpdateStyleOptionCommand(styleId, CheckTypes.Cleanup.Id,
                StyleKey.New(optionType.Key.ToString(CultureInfo.InvariantCulture)), preferenceKey.ToString(CultureInfo.InvariantCulture),
                StyleInstructions.Empty, StyleAnnotations.Empty, 0));
    }
}
