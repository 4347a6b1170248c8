using Melmedex.Core.DataModel;
using Melmedex.Study.Core.ExtensionMethods;
using Melmedex.Study.Tasks;
using Melmedex.Study.Tasks.Logic.Queries;

namespace Melmedex.Study.Queries.Tasks
{
    /// <summary>
    /// The type of a task.
    /// </summary>
    public static class GetTaskTypeQuery
    {
        /// <summary>
        /// The type identifier of the referenced task; null when it is no task.
        /// </summary>
        public static string InvokeAndWait(DataReference taskReference)
        {
            return taskReference.TryBind(out Task task) ? TaskQueryLogic.GetTaskType(task) : null;
        }
    }
}
