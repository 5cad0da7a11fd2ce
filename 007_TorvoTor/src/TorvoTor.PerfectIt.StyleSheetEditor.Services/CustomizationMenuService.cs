using System;
using LanguageExt;
using PerfectIt.Presenters;
using TorvoTor.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.Styles;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Services
{
    /// <summary>
    /// The task pane's "teach the style" menu: adds an always-prefer or never-find entry, or a
    /// prefix or setting, to the current style. A style that may not be edited is first replaced
    /// by a custom copy through the prepare function; each result tells which style took the
    /// change (<see cref="NewCustomStyle"/>, <see cref="ExistingCustomStyle"/> or
    /// <see cref="NoStyleChange"/>). The changes themselves are made by
    /// <see cref="CustomizationMenuPresenter"/>.
    /// </summary>
    public class CustomizationMenuService
    {
        private static readonly LoggerAdapter log = LogManagerAdapter.GetLogger(typeof(CustomizationMenuService));

        private readonly IStyleService styleService;

        private readonly Func<StyleDefinition, Either<Failure, CustomStyleReturnState>> prepare;

        private readonly CustomizationMenuPresenter presenter;

        private StyleId styleId;

        /// <summary>What the last preparation did; set by <see cref="RecordingPreparer"/>.</summary>
        private CustomStyleReturnState lastState;

        public CustomizationMenuService(IStyleService styleService, StyleId styleId,
            Func<StyleDefinition, Either<Failure, CustomStyleReturnState>> prepare)
        {
            this.styleService = styleService;
            this.styleId = styleId;
            this.prepare = prepare;
            presenter = new CustomizationMenuPresenter(styleService, styleId, new RecordingPreparer(this));
        }

        /// <summary>Adds "always prefer <paramref name="textToReplace"/> over <paramref name="textToFind"/>" to the check's rules.</summary>
        public Either<Failure, CustomStyleReturnState> AddAlwaysPreferChoice(CheckId checkId, SearchTerm textToFind, ReplaceTerm textToReplace) =>
            Run(() => presenter.AddAlwaysPreferChoice(checkId, textToFind, textToReplace));

        /// <summary>Sets the preference of the check's custom option named by the bracketed prefix in the text.</summary>
        public Either<Failure, CustomStyleReturnState> ModifyAlwaysPreferPrefix(CheckId checkId, string preferredPreference) =>
            Run(() => presenter.ModifyAlwaysPreferPrefix(checkId, preferredPreference));

        /// <summary>Sets the check's options to the preference the text names.</summary>
        public Either<Failure, CustomStyleReturnState> ModifyAlwaysPreferSetting(CheckId checkId, string preferredPreference) =>
            Run(() => presenter.ModifyAlwaysPreferSetting(checkId, preferredPreference));

        /// <summary>Adds a never-find entry: the check no longer reports <paramref name="neverFindText"/>.</summary>
        public Either<Failure, CustomStyleReturnState> AddNeverFindChoice(CheckId checkId, SearchTerm neverFindText) =>
            Run(() => presenter.AddNeverFindChoice(checkId, neverFindText));

        /// <summary>Makes later actions read and change the style <paramref name="id"/>.</summary>
        public void SetStyle(StyleId id)
        {
            styleId = id;
            presenter.SetStyle(id);
        }

        /// <summary>
        /// Readies the current style for customising a check that takes the style's own terms:
        /// a read-only style is replaced by the custom style. With <paramref name="readOnly"/>
        /// the style is only looked up.
        /// </summary>
        public CustomStyleReturnState LoadStyleForChecks(bool readOnly) => PrepareCurrentStyle(readOnly);

        /// <summary>
        /// Readies the current style for customising a check whose settings have no entry id of
        /// their own; as <see cref="LoadStyleForChecks"/>.
        /// </summary>
        public CustomStyleReturnState CustomizeNoStyleId(bool readOnly) => PrepareCurrentStyle(readOnly);

        /// <summary>Readies the current style for customising the maximum-points setting.</summary>
        public CustomStyleReturnState MaxPointsCustomizationMenuNoStyleId() => PrepareCurrentStyle(false);

        private CustomStyleReturnState PrepareCurrentStyle(bool readOnly)
        {
            var style = styleService.GetStyle(styleId).IfNone(StyleDefinition.Empty);
            if (readOnly)
                return new NoStyleChange(style);

            // The result type has no room for a failure: it is logged and the style stays as it was.
            return prepare(style).IfLeft(failure =>
            {
                log.TraceError(failure.Message);
                return new NoStyleChange(style);
            });
        }

        private Either<Failure, CustomStyleReturnState> Run(Func<Either<Failure, StyleDefinition>> change)
        {
            lastState = null;
            return change().Map(changed => Follow(lastState, changed));
        }

        /// <summary>The state of the preparation, carrying the style as the change left it.</summary>
        private static CustomStyleReturnState Follow(CustomStyleReturnState state, StyleDefinition changed) => state switch
        {
            NewCustomStyle _ => new NewCustomStyle(changed),
            ExistingCustomStyle _ => new ExistingCustomStyle(changed),
            _ => new NoStyleChange(changed)
        };

        /// <summary>Hands the presenter the prepare function, keeping what it did.</summary>
        private sealed class RecordingPreparer : IStyleCustomizationPreparer
        {
            private readonly CustomizationMenuService owner;

            public RecordingPreparer(CustomizationMenuService owner) => this.owner = owner;

            public Either<Failure, (StyleDefinition, CustomStyleReturnState)> Prepare(StyleDefinition style) =>
                owner.prepare(style).Map(state =>
                {
                    owner.lastState = state;
                    return (state.GetStyle(), state);
                });
        }
    }
}
