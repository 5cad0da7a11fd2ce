using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.DataTypes.Tasks;

/// <summary>
/// A finalisation task run over the whole document (accept changes, remove comments…).
/// </summary>
public sealed class TaskType
{
    public TaskType(TaskId id, string displayName, string description)
    {
        Id = id;
        DisplayName = CheckText.New(displayName);
        Description = description ?? string.Empty;
    }

    public static TaskType Empty { get; } = new TaskType(TaskId.New(-1), string.Empty, string.Empty);

    public TaskId Id { get; }

    public CheckText DisplayName { get; }

    public string Description { get; }

    public override string ToString() => DisplayName.Value;
}
