using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.DataModel;
using Melmedex.Study.Core.ExtensionMethods;
using Melmedex.Study.Tasks;
using Melmedex.Study.Tasks.Groups;

namespace Melmedex.Study.Queries.Tasks
{
    /// <summary>
    /// Objects of a task, or of every task of a task group.
    /// </summary>
    public static class TasksOrTaskGroupsGuiQuery
    {
        /// <summary>
        /// The simulation settings of the task, or of every task of the group.
        /// </summary>
        public static IEnumerable<DataReference> GetSimulationSettings(DataReference reference)
        {
            return GetTasks(reference).SelectMany(task => task.SimulationSettings).ToList();
        }

        /// <summary>
        /// The independent-until-referenced objects of the task, or of every task of the group.
        /// </summary>
        public static IEnumerable<DataReference> GetIndependentUntilReferenceds(DataReference reference)
        {
            return GetTasks(reference).SelectMany(task => task.IndependentUntilReferenceds).ToList();
        }

        /// <summary>
        /// The tasks of the group; none for a plain task.
        /// </summary>
        public static IEnumerable<DataReference> GetAllSubTasksForTaskGroup(DataReference reference)
        {
            if (!reference.TryBind(out TaskGroup group))
            {
                return Enumerable.Empty<DataReference>();
            }

            return group.GetTasks().Select(task => task.GetDataReference()).ToList();
        }

        private static IEnumerable<Task> GetTasks(DataReference reference)
        {
            if (reference.TryBind(out TaskGroup group))
            {
                return group.GetTasks();
            }

            return reference.TryBind(out Task task) ? new[] { task } : Enumerable.Empty<Task>();
        }
    }
}
