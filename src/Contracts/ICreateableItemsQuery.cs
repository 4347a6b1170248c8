using System.Collections.Generic;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Tasks;

namespace Melmedex.Study.Queries.Contracts
{
    /// <summary>
    /// The items that can be created for objects, and the order they are shown in.
    /// </summary>
    public interface ICreateableItemsQuery
    {
        /// <summary>
        /// The display order of the categories and types within a task.
        /// </summary>
        List<string> GetOrderedCategoriesAndTypesToDisplay(AimObjectDTO aimTaskObjectMetadata);

        /// <summary>
        /// The creatable items of an object per category, engineering datum types left out.
        /// </summary>
        IDictionary<string, List<CreationInfoDTO>> GetCreatableItemsFilteredForEngineeringDatum(AimObjectDTO aimObjectMetadata, bool filterToCurrentSelection = false, string category = null, bool useParentsOfItem = false);

        /// <summary>
        /// The types that can be created for the objects, each once.
        /// </summary>
        List<string> GetUniqueCreatableTypes(IEnumerable<AimObjectDTO> aimObjectMetadataList, bool filterToCurrentSelection = false, string category = null, bool useParentsOfItem = false);

        /// <summary>
        /// The creatable items of an object per category, each once.
        /// </summary>
        IDictionary<string, List<CreationInfoDTO>> GetUniqueCreatableItems(AimObjectDTO aimObjectMetadata, bool filterToCurrentSelection = false, string category = null, bool useParentsOfItem = false);

        /// <summary>
        /// The creatable items of the objects per category, in display order.
        /// </summary>
        IDictionary<string, List<CreationInfoIndexDTO>> GetOrderedCreatableItemsInfo(IEnumerable<AimObjectDTO> aimObjectMetadataList, bool filterToCurrentSelection = false, string category = null, bool useParentsOfItem = false);

        /// <summary>
        /// The creation menu of the objects, with the parents for the current selection.
        /// </summary>
        List<ApplicationMenuEntryDTO> GetOrderedCreatableItemsWithDisplayTextFilteredForEngineeringDatumWithSelectionInfo(IEnumerable<AimObjectDTO> aimObjectMetadataList, string category = null, bool useParentsOfItem = false);

        /// <summary>
        /// The display order of the categories and types within a task.
        /// </summary>
        List<string> GetContainedObjectDisplayOrderForCategoryAndTypes(TaskDTO aRef);

        /// <summary>
        /// The display order of the auxiliary definitions of a task.
        /// </summary>
        List<string> GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(TaskDTO task);
    }
}
