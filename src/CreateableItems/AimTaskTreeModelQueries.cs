/*
 * Maps add-in task and object transfer objects onto project data references and hands them to the
 * task ordering and labelling queries used by the task and auxiliary-definition trees. Both
 * display-order methods follow the same path: decode the base64 Id, parse it into a
 * DataIdentifier, look it up in the current project, then delegate to
 * AimTaskObjectOrderedAndFilteredQueries. The label method asks the supplied ITaskBasedQueries for
 * the task type and only overrides two types.
 */
using Melmedex.Core.Locale;
using Melmedex.Study.Addin.Core;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Tasks;
using Melmedex.Study.Common.ExtensionMethod;
using Melmedex.Core.DataModel;
using Melmedex.Study.Queries.Contracts.Tasks;
using Melmedex.Study.Queries.Tasks;
using System.Collections.Generic;
using Melmedex.Study.Queries.Core;

namespace Melmedex.Study.Queries.CreateableItems
{
    public static class AimTaskTreeModelQueries
    {
        #region Task tree
        internal static List<string> GetContainedObjectDisplayOrderForCategoryAndTypes(TaskDTO aRef)
        {
            // The DTO Id holds a base64-encoded DataIdentifier string, so it must be decoded
            // before DataIdentifier.Parse can read it.
            var dataId = DataIdentifier.Parse(aRef.Id.FromBase64String());
            // The reference is resolved against the project held by the shared framework context
            // singleton, so the result depends on whichever project is currently loaded there.
            var taskReference = AimFrameworkContext.Instance.Context.Project.GetDataReference(dataId);

            return AimTaskObjectOrderedAndFilteredQueries.GetContainedObjectDisplayOrderForCategoryAndTypes(taskReference);
        }
        #endregion

        #region Auxiliary definitions tree

        internal static List<string> 
            GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(AimObjectDTO aRef)
        {
            var dataId = DataIdentifier.Parse(aRef.Id.FromBase64String());
            var taskReference = AimFrameworkContext.Instance.Context.Project.GetDataReference(dataId);

            return AimTaskObjectOrderedAndFilteredQueries
                .GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(taskReference);
        }

        /// <summary>
        /// Retrieves the text that should be displayed in a task group tree for the provided task.
        /// </summary>
        public static string GetDisplayLabelForTaskInTaskGroupTree(TaskDTO addinTaskDto, ITaskBasedQueries taskBasedQueries)
        {
            var typeIdentifier = taskBasedQueries.GetTaskIdentifier(addinTaskDto);

            // Two task types get fixed localized labels, and the second is renamed: "Solve
            // Physics" is shown as "Physics Solution".
            switch (typeIdentifier)
            {
                case "Physics Definition":
                    return Message.Format("Physics Definition");
                case "Solve Physics":
                    return Message.Format("Physics Solution");
            }

            // Any other type identifier falls through to the menu display name supplied by the
            // same queries object.
            var displayLabel = taskBasedQueries.GetMenuDisplayNameForTask(addinTaskDto);

            return displayLabel;
        }
        #endregion
    }
}
