using System;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Extensions;
using Melmedex.Study.Addin.DataTransferObject.Tasks;
using Melmedex.Study.Addin.GraphicsInterface;
using Melmedex.Study.Common.ExtensionMethod;
using Melmedex.Study.Core.Common;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Queries.Contracts.Tasks;
using Melmedex.Study.Queries.Core;
using Melmedex.Study.Queries.Core.TypeCategory;
using Melmedex.Study.Queries.Tasks;
using Melmedex.Study.Services;
using Melmedex.Study.Tasks;
using System.Linq;
using System.Collections.Generic;
using Melmedex.Core.DataModel;
using Melmedex.Study.Addin.Core;

namespace Melmedex.Study.Queries.TaskApi
{
    /// <summary>
    /// Task and task group queries for the user interface, working on domain references converted
    /// from transfer objects.
    /// </summary>
    public class TaskBasedQueries : ITaskBasedQueries
    {
        #region Task group tree

        /// <summary>
        /// References that are neither a task nor a task group are skipped silently, so a mixed
        /// selection still returns settings for the valid entries.
        /// </summary>
        public IEnumerable<TaskDisplayObjectDTO> GetSimulationSettingsForTaskAsDisplayObject(AimObjectCollectionDTO task)
        {
            IEnumerable<DataReference> dataReferences = task.ToDomainObject();
            List<DataReference> simulationSettings = new List<DataReference>();

            foreach (DataReference dataReference in dataReferences)
            {
                if (TaskGuiHelper.IsTask(dataReference) || TaskGuiHelper.IsTaskGroup(dataReference))
                {
                    // Settings from several tasks are concatenated without removing duplicates
                    // here; the result is then reduced to navigable items.
                    simulationSettings.AddRange(TasksOrTaskGroupsGuiQuery.GetSimulationSettings(dataReference));
                }
            }

            return GetNaviableItemsFromSet(simulationSettings);
        }

        /// <summary>
        /// Same filtering as the simulation settings query, but collects
        /// independent-until-referenced objects.
        /// </summary>
        public IEnumerable<TaskDisplayObjectDTO> GetIndependentUntilReferencedForTaskAsDisplayObject(AimObjectCollectionDTO task)
        {
            IEnumerable<DataReference> dataReferences = task.ToDomainObject();
            List<DataReference> iurCollection = new List<DataReference>();
            foreach (DataReference dataReference in dataReferences)
            {
                if (TaskGuiHelper.IsTask(dataReference) || TaskGuiHelper.IsTaskGroup(dataReference))
                {
                    iurCollection.AddRange(TasksOrTaskGroupsGuiQuery.GetIndependentUntilReferenceds(dataReference));
                }
            }

            return GetNaviableItemsFromSet(iurCollection);
        }

        /// <summary>
        /// Only items that ObjectFilterCoreQuery reports as navigable are turned into display
        /// objects.
        /// </summary>
        private IEnumerable<TaskDisplayObjectDTO> GetNaviableItemsFromSet(IEnumerable<DataReference> dataReferenceSet)
        {
            var dataReferences = ObjectFilterCoreQuery.NavigableItems(new DataReferenceSet(dataReferenceSet));
            // The result is lazy, so the type and category lookups run each time the sequence is
            // enumerated.
            return dataReferences.Select(dref => new TaskDisplayObjectDTO
            {
                Id = dref.DataIdentifier.ToString().ToBase64String(),
                ProvidesCreatableTypes = dref.Type.Equals(typeof(PhysicsRegion).Name),
                Type = TypeQueries.GetObjectType(dref),
                TypeCategory = TypeCategoryQueries.GetTypeCategory(dref)
            });
        }
        #endregion

        #region Common

        /// <summary>
        /// Returns the anchor object (primary object) for the selected task.
        /// </summary>
        /// <param name="task">The task for which the anchor object is being requested.</param>
        /// <returns>The anchor object (primary object) for a given task.</returns>
        public AimObjectDTO GetAnchorObjectForTask(AggregateTaskDTO task)
        {
            var taskReference = task.ToDomainObject();
            var anchorReference = TasksGuiQuery.GetAnchorDataReference(taskReference);
            return anchorReference.ToTransferObject();
        }

        /// <summary>
        /// Returns the menu display name for the specified task.
        /// </summary>
        /// <param name="task">The task for which the menu display name is being requested.</param>
        /// <returns>The menu display name.</returns>
        public string GetMenuDisplayNameForTask(TaskDTO task)
        {
            // The menu name is looked up by task type identifier, so every task of one type shares
            // the same label.
            var taskIdString = GetTaskIdentifier(task);
            var displayName = TasksGuiQuery.GetMenuDisplayNameForTaskIdentifier(taskIdString);

            return displayName;
        }

        #endregion

        #region Physics Manager
        /// <summary>
        /// Returns a collection of tasks which are linked to the given task.
        /// </summary>
        /// <param name="task">The task for which to retrieve subtasks.</param>
        /// <returns>A collection of tasks linked to the parent task.</returns>
        public IEnumerable<AimObjectDTO> GetTasksToDisplayForTask(TaskDTO task)
        {
            var taskReference = task.ToDomainObject();
            // The subtask query is named for task groups; a plain task reference is passed to it
            // unchanged.
            var subTasks = TasksOrTaskGroupsGuiQuery.GetAllSubTasksForTaskGroup(taskReference);
            // Conversion is deferred until the caller enumerates the sequence.
            return subTasks.Select(t => t.ToTransferObject());
        }

        /// <summary>
        /// Indicate if the potentialTask is a task (and not a physics manager task)
        /// </summary>
        /// <param name="potentialTask">the potential task</param>
        /// <returns>true if it is a task, false otherwise</returns>
        public bool IsTaskReference(AimObjectDTO potentialTask)
        {
            return TaskGuiHelper.IsTask(potentialTask.ToDomainObject());
        }

        /// <summary>
        /// Indicate if the potentialTaskGroup is a task group (and not a regular task)
        /// </summary>
        /// <param name="potentialTaskGroup">The object to be checked</param>
        /// <returns>true if it is a task group, false otherwise</returns>
        public bool IsTaskGroupReference(AimObjectDTO potentialTaskGroup)
        {
            return TaskGuiHelper.IsTaskGroup(potentialTaskGroup.ToDomainObject());
        }
        #endregion

        /// <summary>
        /// Retrieve the task type corresponding to the task ID
        /// </summary>
        /// <returns>The task type</returns> 
        public string GetTaskIdentifier(TaskDTO task)
        {
            var taskReference = task.ToDomainObject();
            // InvokeAndWait blocks the caller until the type query completes.
            var taskIdString = GetTaskTypeQuery.InvokeAndWait(taskReference);

            return taskIdString;
        }

        /// <summary>
        /// Check the specific type of an object
        /// </summary>
        /// <param name="obj">The object to be checked</param>
        /// <param name="type">The required type of the object, ex : "GeometryImportTask"</param>
        /// <returns>Returns true if the object corresponds to the requested type.</returns>
        public bool IsObjectOfType(AimObjectDTO obj, string type)
        {
            var objectReference = obj.ToDomainObject();
            bool isObjectOfType = TypeQueries.IsObjectOfType(objectReference, type);

            return isObjectOfType;
        }

        /// <summary>
        /// Check the specific category of an object
        /// </summary>
        /// <param name="obj">The object to be checked</param>
        /// <param name="category">The requested category of the object, ex : "PhysicsDataObject"</param>
        /// <returns>Returns true if the object corresponds to the requested category.</returns>
        public bool IsObjectInCategory(AimObjectDTO obj, string category)
        {
            var objectReference = obj.ToDomainObject();
            bool isObjectInCategory = TypeCategoryQueries.IsObjectInTypeCategory(objectReference, category);
            return isObjectInCategory;
        }

        /// <summary>
        /// Retrieve a faceted/serialized proxy of an aggregate task.
        /// </summary>
        /// <returns> Faceted/serialized proxy of an aggregate task.</returns>
        /// <exception cref="System.ArgumentException">
        /// Not a valid task or task group object reference.
        /// </exception>
        public AggregateTaskDTO GetAggregateTask(string id)
        {
            // The id must be a Base64 string of a data identifier, as produced by
            // GetNaviableItemsFromSet.
            var dataId = Melmedex.Core.DataModel.DataIdentifier.Parse(id.FromBase64String());
            var taskReference = AimFrameworkContext.Instance.Context.Project.GetDataReference(dataId);

            // Only a missing reference is rejected here; whether a found reference is really a
            // task or group is left to ToAggregateTask.
            if (taskReference is null)
            {
                throw new ArgumentException(Melmedex.Core.Locale.Message.Format("Not a valid task or task group object reference."));
            }

            return taskReference.ToAggregateTask().ToAggregateTaskDto();
        }
    }
}
