namespace TorvoTor.PerfectIt.DataTypes.Tasks
{
    /// <summary>
    /// An additional task the user can run on the document.
    /// </summary>
    public class TaskType
    {
        /// <summary>
        /// The task used when none is found; its texts are empty.
        /// </summary>
        public static readonly TaskType Empty = new TaskType(TaskId.New(-1), string.Empty, string.Empty);

        public TaskType(TaskId id, string displayName, string description)
        {
            Id = id;
            DisplayName = DisplayText.New(displayName);
            Description = DisplayText.New(description);
        }

        /// <summary>Gets the task's number.</summary>
        public TaskId Id { get; }

        /// <summary>Gets the name shown in the list of tasks.</summary>
        public DisplayText DisplayName { get; }

        /// <summary>Gets the description shown when the task is selected.</summary>
        public DisplayText Description { get; }

        public override string ToString() => DisplayName.Value;
    }
}
