using LanguageExt;

namespace TorvoTor.PerfectIt.DataTypes.Tasks
{
    /// <summary>
    /// The number of an additional task; it is the task's place in <see cref="TaskTypes.All"/>.
    /// </summary>
    public class TaskId : NewType<TaskId, int>
    {
        public TaskId(int value)
            : base(value)
        {
        }
    }
}
