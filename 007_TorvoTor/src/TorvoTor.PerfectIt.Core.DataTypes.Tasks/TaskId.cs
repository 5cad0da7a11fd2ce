namespace TorvoTor.PerfectIt.Core.DataTypes.Tasks;

/// <summary>
/// The number of a finalisation task (its place in the list of tasks).
/// </summary>
public sealed class TaskId
{
    private TaskId(int value) => Value = value;

    public int Value { get; }

    public static TaskId New(int value) => new TaskId(value);

    public override bool Equals(object obj) => obj is TaskId other && other.Value == Value;

    public override int GetHashCode() => Value;

    public override string ToString() => Value.ToString();
}
