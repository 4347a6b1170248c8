using System.Collections.Generic;

using Melmedex.Core.Commands;
using Melmedex.Core.DataModel;

using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Extensions;
using Melmedex.Study.Addin.DataTransferObject.Tasks;
using Melmedex.Study.Addin.Core;
using Melmedex.Study.Queries;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Tasks;

namespace Melmedex.Study.Queries.CreateableItems
{
    /// <summary>
    /// Facility for handling queries relating to items which can be created
    /// </summary>
    public class CreatableItemsUnWrapper : ICreateableItemsQuery
    {
        #region Queries for ordered and filtered created items

        /// <summary>
        /// Gets the order for displaying the categories and name types from within a task
        /// </summary>
        /// <param name="aimTaskObjectMetadata">A DTO of the current itemt</param>
        /// <returns>List of strings</returns>
        public List<string> GetOrderedCategoriesAndTypesToDisplay(AimObjectDTO aimTaskObjectMetadata)
        {
            var aimTaskObject = aimTaskObjectMetadata.ToDomainObject();

            // Only objects whose type name matches the Task class name have a display order; any
            // other object yields an empty list rather than an error.
            if (aimTaskObject.Type == typeof(Task).Name)
            {
                // The framework context is made current only for the duration of the query; the
                // using block restores the previous context even if the query throws.
                using (CurrentContext.Use(AimFrameworkContext.Instance.Context))
                {
                    return AimTaskObjectOrderedAndFilteredQueries.GetContainedObjectDisplayOrderForCategoryAndTypes(aimTaskObject);
                }
            }

            // A new list is returned each time, so callers may modify it without affecting later
            // calls.
            return new List<string>();
        }

        /// <summary>
        /// Gets the ordered creatable types for an item with additional option of filtering down to types allowed by a category
        /// </summary>
        /// <param name="aimObjectMetadata">the AimObjectMetadata of the current item</param>
        /// <param name="filterToCurrentSelection"> true, filter to current selection </param>
        /// <param name="category">the category to filter the types which can be displayed</param>
        /// <param name="useParentsOfItem"></param>
        /// <returns>A list of DTO to represent the commands that can be run within AIM</returns>
        public IDictionary<string, List<CreationInfoDTO>> GetCreatableItemsFilteredForEngineeringDatum(AimObjectDTO aimObjectMetadata, bool filterToCurrentSelection = false, string category = null, bool useParentsOfItem = false)
        {
            // The domain object is built outside the context scope; only the query itself runs
            // inside it.
            var aimElement = aimObjectMetadata.ToDomainObject();

            // The optional filters pass through unchanged, so a null category reaches the query as
            // null.
            using (CurrentContext.Use(AimFrameworkContext.Instance.Context))
            {
                return CreatableItems.GetCreatableItemsFilteredForEngineeringDatum(aimElement, filterToCurrentSelection, category, useParentsOfItem);
            }
        }

        /// <summary>
        /// Gets the unique creatable types for items with additional option of filtering down to types allowed by a category
        /// </summary>
        /// <param name="aimObjectMetadataList">the list of AimObjectMetadata which will be compared to for equality</param>
        /// <param name="filterToCurrentSelection"> true, filter to current selection </param>
        /// <param name="category">the category to filter the types which can be displayed</param>
        /// <param name="useParentsOfItem"></param>
        /// <returns>A list of strings of type names</returns>
        public List<string> GetUniqueCreatableTypes(IEnumerable<AimObjectDTO> aimObjectMetadataList, bool filterToCurrentSelection = false, string category = null, bool useParentsOfItem = false)
        {
            // Every DTO is converted before the context is entered, so a conversion failure means
            // the query never runs; an empty input list reaches the query as an empty list.
            var aimObjectList = new List<DataReference>();

            foreach (var aimObjectMetadata in aimObjectMetadataList)
            {
                aimObjectList.Add(aimObjectMetadata.ToDomainObject());
            }

            // The types are taken from all converted items together.
            using (CurrentContext.Use(AimFrameworkContext.Instance.Context))
            {
                return CreatableItems.GetUniqueCreatableTypes(aimObjectList, filterToCurrentSelection, category, useParentsOfItem);
            }
        }

        /// <summary>
        /// Gets the unique type with a list of information required to create it
        /// </summary>
        /// <param name="aimObjectMetadata">the AimObjectMetadata of the current item</param>
        /// <param name="filterToCurrentSelection"> true, filter to current selection </param>
        /// <param name="category">the category to filter the types which can be displayed</param>
        /// <param name="useParentsOfItem"></param>
        /// <returns>A dictionary of type to list of creation info</returns>
        public IDictionary<string, List<CreationInfoDTO>> GetUniqueCreatableItems(AimObjectDTO aimObjectMetadata, bool filterToCurrentSelection = false, string category = null, bool useParentsOfItem = false)
        {
            // Conversion happens before the context is made current, matching the other
            // single-item queries.
            var aimObject = aimObjectMetadata.ToDomainObject();

            // The returned dictionary is handed back directly, so callers see exactly what the
            // query produced.
            using (CurrentContext.Use(AimFrameworkContext.Instance.Context))
            {
                return CreatableItems.GetUniqueCreatableItems(aimObject, filterToCurrentSelection, category, useParentsOfItem);
            }
        }

        /// <summary>
        /// Gets an ordered list of creatable item type and display text - all information needed to create them
        /// </summary>
        /// <param name="aimObjectMetadataList">List of object metadata</param>
        /// <param name="filterToCurrentSelection"> true, filter to current selection </param>
        /// <param name="category">the category to filter the types which can be displayed</param>
        /// <param name="useParentsOfItem"></param>
        /// <returns>Dictionary of type (of created object) to list of item created with that display type</returns>
        public IDictionary<string, List<CreationInfoIndexDTO>> GetOrderedCreatableItemsInfo(IEnumerable<AimObjectDTO> aimObjectMetadataList, bool filterToCurrentSelection = false, string category = null, bool useParentsOfItem = false)
        {
            // The conversion order follows the input order, which the ordered query receives
            // unchanged.
            var aimObjectList = new List<DataReference>();

            foreach (var aimObjectMetadata in aimObjectMetadataList)
            {
                aimObjectList.Add(aimObjectMetadata.ToDomainObject());
            }

            // The result maps each created type name to its creation entries with index
            // information.
            using (CurrentContext.Use(AimFrameworkContext.Instance.Context))
            {
                return CreatableItems.GetOrderedCreatableItemsInfo(aimObjectList, filterToCurrentSelection, category, useParentsOfItem);
            }
        }

        /// <summary>
        /// Gets an ordered list of creatable item type and display text - all information needed to create them. The data returned is filtered by ability to create object from item
        /// </summary>
        /// <param name="aimObjectMetadataList">List of object metadata</param>
        /// <param name="category">the category to filter the types which can be displayed</param>
        /// <param name="useParentsOfItem"></param>
        /// <returns>An ordered list of DTO objects</returns>
        public List<ApplicationMenuEntryDTO> GetOrderedCreatableItemsWithDisplayTextFilteredForEngineeringDatumWithSelectionInfo(IEnumerable<AimObjectDTO> aimObjectMetadataList, string category = null, bool useParentsOfItem = false)
        {
            // Selection filtering is implied by this query's name and so takes no flag; only the
            // category and parent options are forwarded.
            var aimObjectList = new List<DataReference>();

            foreach (var aimObjectMetadata in aimObjectMetadataList)
            {
                aimObjectList.Add(aimObjectMetadata.ToDomainObject());
            }

            // The menu entries come back as a list in the order the query produced them.
            using (CurrentContext.Use(AimFrameworkContext.Instance.Context))
            {
                return CreatableItems.GetOrderedCreatableItemsWithDisplayTextFilteredForEngineeringDatumWithSelectionInfo(aimObjectList, category, useParentsOfItem);
            }
        }

        /// <summary>
        /// Gets the order for displaying the categories and name types from within a task
        /// </summary>
        /// <param name="aRef">A DTO of the current itemt</param>
        /// <returns>List of strings</returns>
        public List<string> GetContainedObjectDisplayOrderForCategoryAndTypes(TaskDTO aRef)
        {
            // Unlike the AimObjectDTO overload, this neither checks the object type nor makes the
            // framework context current, so it relies on whatever context the caller already has.
            var taskObject = aRef.ToDomainObject();

            return AimTaskObjectOrderedAndFilteredQueries.GetContainedObjectDisplayOrderForCategoryAndTypes(taskObject);
        }

        /// <summary>
        /// Gets the order for displaying the categories and name types from within auxiliary definitions attached to a task
        /// </summary>
        /// <param name="task">the task to query</param>
        /// <returns>List of strings</returns>
        public List<string> GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(TaskDTO task)
        {
            // No framework context is set here either; the query runs under the caller's current
            // context.
            var taskObject = task.ToDomainObject();

            return AimTaskObjectOrderedAndFilteredQueries.GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(taskObject);
        }
        #endregion
    }
}
