using System;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.Styles;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Presenters
{
    /// <summary>
    /// Makes sure a style can take a change. An editable style takes it itself
    /// (<see cref="NoStyleChange"/>). A read-only style is replaced by the custom style of the
    /// given id: the existing one (<see cref="ExistingCustomStyle"/>), or a new copy of the
    /// read-only style (<see cref="NewCustomStyle"/>, raising <see cref="StyleCreated"/>).
    /// </summary>
    public class StyleCustomizationPreparer : IStyleCustomizationPreparer
    {
        /// <summary>Tells which custom style was made.</summary>
        public class StyleCreatedEventArgs : EventArgs
        {
            public StyleCreatedEventArgs(StyleDefinition styleDefinition) => StyleDefinition = styleDefinition;

            public StyleDefinition StyleDefinition { get; }
        }

        private readonly IStyleService styleService;

        private readonly StyleId customStyleId;

        public StyleCustomizationPreparer(IStyleService styleService, StyleId customStyleId)
        {
            this.styleService = styleService;
            this.customStyleId = customStyleId;
        }

        /// <summary>Raised when a new custom style is made.</summary>
        public event EventHandler StyleCreated;

        public Either<Failure, CustomStyleReturnState> Prepare(StyleDefinition style)
        {
            if (!style.IsReadOnly && !style.IsBuiltIn)
                return new NoStyleChange(style);

            // The custom style cannot share the read-only style's own id.
            var target = customStyleId == null || customStyleId == style.Id || string.IsNullOrEmpty(customStyleId.Name)
                ? StyleId.New(style.Id.Name + " (Custom)")
                : customStyleId;

            return styleService.GetStyle(target).Match(
                Some: existing => existing.IsReadOnly || existing.IsBuiltIn
                    ? Failure.New($"The style '{existing.Id.Name}' is read-only.", FailureType.UserError)
                    : (Either<Failure, CustomStyleReturnState>)new ExistingCustomStyle(existing),
                None: () => styleService.ProcessCommand(styleService.NewCopyStyleCommand(style.Id, target)).Map(created =>
                {
                    StyleCreated?.Invoke(this, new StyleCreatedEventArgs(created));
                    return (CustomStyleReturnState)new NewCustomStyle(created);
                }));
        }

        Either<Failure, (StyleDefinition, CustomStyleReturnState)> IStyleCustomizationPreparer.Prepare(StyleDefinition style) =>
            Prepare(style).Map(state => (state.GetStyle(), state));
    }
}
