using System.Collections.Generic;
using System.Linq;
using Melmedex.Study.Queries.Tasks;
using Melmedex.Study.Tasks;
using Melmedex.Study.Tasks.Logic.Queries;

namespace Melmedex.Study.Queries.Core
{
    /// <summary>
    /// The steps that may follow a task.
    /// </summary>
    public class GetNextStepsQueryHelper
    {
        /// <summary>
        /// Each task type that may follow the task's type: its identifier and menu display name.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetNextStepsForTask(Task task)
        {
            return TaskTypes.GetNextTaskTypes(TaskQueryLogic.GetTaskType(task))
                .Select(taskType => new KeyValuePair<string, string>(taskType, TasksGuiQuery.GetMenuDisplayNameForTaskIdentifier(taskType)))
                .ToList();
        }
    }
}
