using LanguageExt;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;

namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// One check the add-in can run over a document: its id, its names, where it stands in the run
/// order and the options a style can set for it. The known checks are listed in
/// <c>TorvoTor.PerfectIt.Core.Checks.Configuration.CheckTypes</c>.
/// </summary>
public sealed class CheckType
{
    public CheckType(CheckId id, string name, string displayName, CheckDescription description, int order,
        string workingAreaTitle = null, Lst<CheckOptionType> options = default, bool canFixAll = true,
        string bonusLocationsDescription = null, bool isBespoke = false, EditorMode termMode = EditorMode.MatchOnly,
        string selectionCategory = null)
    {
        SelectionCategory = selectionCategory ?? string.Empty;
        TermMode = termMode;
        Id = id;
        Name = CheckText.New(name);
        DisplayName = CheckText.New(displayName);
        Description = description ?? CheckDescription.New(string.Empty, string.Empty);
        Order = order;
        WorkingAreaTitle = workingAreaTitle ?? displayName ?? string.Empty;
        Options = options;
        CanFixAll = canFixAll;
        BonusLocationsDescription = bonusLocationsDescription;
        IsBespokeCheck = isBespoke;
    }

    /// <summary>The check with id 0, used where no check is chosen.</summary>
    public static CheckType Empty { get; } = new CheckType(CheckId.New(0), string.Empty, string.Empty, null, 0);

    /// <summary>The id of the first grammar check; the ordinary checks come before it.</summary>
    public static CheckId Grammar1Article1 => CheckId.New(57);

    public CheckId Id { get; }

    /// <summary>The check's internal name, as kept in preferences and styles.</summary>
    public CheckText Name { get; }

    /// <summary>The name shown to users.</summary>
    public CheckText DisplayName { get; }

    public CheckDescription Description { get; }

    /// <summary>The group the check is listed under in the checks menu (empty: listed on its own).</summary>
    public string SelectionCategory { get; }

    /// <summary>The place of the check in a run of all checks.</summary>
    public int Order { get; }

    /// <summary>The title of the working area of the task pane while this check is shown.</summary>
    public string WorkingAreaTitle { get; }

    /// <summary>The options a style can set for this check, each with its preferences.</summary>
    public Lst<CheckOptionType> Options { get; }

    /// <summary>The preferences of whether a style runs the check.</summary>
    public Lst<CheckPreferenceType> IncludeCheckPreferences => TorvoTor.PerfectIt.Core.DataTypes.Checks.CheckPreferenceTypes.IncludeCheckPreferences;

    /// <summary>Whether all issues of one group may be fixed at once.</summary>
    public bool CanFixAll { get; }

    /// <summary>Whether the check's groups come from the style's own terms (find/replace lists).</summary>
    public bool IsBespokeCheck { get; }

    private string BonusLocationsDescription { get; }

    /// <summary>
    /// How the style's own terms for this check are written: a text to find (MatchOnly), a pair
    /// of forms (MatchReverse) or a wildcard pattern (MatchWildcards).
    /// </summary>
    public EditorMode TermMode { get; }

    /// <summary>Whether the "fix all" button may be offered for this check.</summary>
    public bool ActivateFixAll() => CanFixAll;

    /// <summary>The tooltip for the extra locations list, where the check has one.</summary>
    public Option<string> DescriptionForBonusLocations() => Prelude.Optional(BonusLocationsDescription);

    /// <summary>
    /// Whether the result group <paramref name="group"/> comes from the style's own terms: the
    /// check is bespoke, or column 2 of the group's counts marks it as a style term (-1).
    /// </summary>
    public bool IsItBespoke(int[,] arrResultsCount, int group)
    {
        if (IsBespokeCheck) return true;
        if (arrResultsCount == null || group < 0 || group > arrResultsCount.GetUpperBound(0) || arrResultsCount.GetUpperBound(1) < 2)
            return false;
        return arrResultsCount[group, 2] == -1;
    }

    /// <summary>
    /// Whether an issue of this check gets its own fix button: it has found text and, for the
    /// checks that change a whole paragraph, a paragraph to change.
    /// </summary>
    public bool ShowFixButton(int index, string matchText, string alternative, int paragraph)
    {
        if (string.IsNullOrEmpty(matchText)) return false;
        return CanFixAll || paragraph >= 0 || !string.IsNullOrEmpty(alternative);
    }

    public override bool Equals(object obj) => obj is CheckType other && other.Id == Id;

    public override int GetHashCode() => Id?.GetHashCode() ?? 0;

    public static bool operator ==(CheckType a, CheckType b) => ReferenceEquals(a, b) || (a is not null && b is not null && a.Id == b.Id);

    public static bool operator !=(CheckType a, CheckType b) => !(a == b);

    public override string ToString() => Name.Value;
}
