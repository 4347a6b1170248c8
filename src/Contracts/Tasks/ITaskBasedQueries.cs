using System.Collections.Generic;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Tasks;

namespace Melmedex.Study.Queries.Contracts.Tasks
{
    /// <summary>
    /// Task and task group questions that the user interface asks.
    /// </summary>
    public interface ITaskBasedQueries
    {
        /// <summary>
        /// The simulation settings of the tasks and task groups, as display objects.
        /// </summary>
        IEnumerable<TaskDisplayObjectDTO> GetSimulationSettingsForTaskAsDisplayObject(AimObjectCollectionDTO task);

        /// <summary>
        /// The independent-until-referenced objects of the tasks and task groups, as display objects.
        /// </summary>
        IEnumerable<TaskDisplayObjectDTO> GetIndependentUntilReferencedForTaskAsDisplayObject(AimObjectCollectionDTO task);

        /// <summary>
        /// The anchor object of the task.
        /// </summary>
        AimObjectDTO GetAnchorObjectForTask(AggregateTaskDTO task);

        /// <summary>
        /// The menu display name of the task.
        /// </summary>
        string GetMenuDisplayNameForTask(TaskDTO task);

        /// <summary>
        /// The tasks to display for the task.
        /// </summary>
        IEnumerable<AimObjectDTO> GetTasksToDisplayForTask(TaskDTO task);

        /// <summary>
        /// Whether the object is a task and not a task group.
        /// </summary>
        bool IsTaskReference(AimObjectDTO potentialTask);

        /// <summary>
        /// Whether the object is a task group.
        /// </summary>
        bool IsTaskGroupReference(AimObjectDTO potentialTaskGroup);

        /// <summary>
        /// The type identifier of the task.
        /// </summary>
        string GetTaskIdentifier(TaskDTO task);

        /// <summary>
        /// Whether the object is of the type.
        /// </summary>
        bool IsObjectOfType(AimObjectDTO obj, string type);

        /// <summary>
        /// Whether the object is in the category.
        /// </summary>
        bool IsObjectInCategory(AimObjectDTO obj, string category);

        /// <summary>
        /// The aggregate task for the Base64 id of a task or task group.
        /// </summary>
        AggregateTaskDTO GetAggregateTask(string id);
    }
}
