using Melmedex.Core.DataModel;
using Melmedex.Study.Core.ExtensionMethods;
using Melmedex.Study.Tasks;
using Melmedex.Study.Tasks.Groups;

namespace Melmedex.Study.Queries.Tasks
{
    /// <summary>
    /// Tells tasks from task groups.
    /// </summary>
    public static class TaskGuiHelper
    {
        /// <summary>
        /// Whether the reference is a task and not a task group.
        /// </summary>
        public static bool IsTask(DataReference reference)
        {
            return reference.TryBind(out Task _) && !IsTaskGroup(reference);
        }

        /// <summary>
        /// Whether the reference is a task group.
        /// </summary>
        public static bool IsTaskGroup(DataReference reference)
        {
            return reference.TryBind(out TaskGroup _);
        }
    }
}
