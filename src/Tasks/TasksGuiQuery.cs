using Melmedex.Core.DataModel;
using Melmedex.Study.Tasks;
using Melmedex.Study.Tasks.Logic.Queries;

namespace Melmedex.Study.Queries.Tasks
{
    /// <summary>
    /// Facts about tasks for the user interface.
    /// </summary>
    public static class TasksGuiQuery
    {
        /// <summary>
        /// The reference of the task's anchor object.
        /// </summary>
        public static DataReference GetAnchorDataReference(DataReference taskReference)
        {
            return TaskQueryLogic.GetAnchorObject(taskReference.Bind<Task>());
        }

        /// <summary>
        /// The menu display name of the task type.
        /// </summary>
        public static string GetMenuDisplayNameForTaskIdentifier(string taskIdentifier)
        {
            return TaskTypes.GetMenuDisplayName(taskIdentifier);
        }
    }
}
