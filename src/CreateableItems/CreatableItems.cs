/*
 * Works out which item types can be created under given data references, keyed by category name.
 * Each public entry point may first read the current scene selection through GetSelection. If
 * filtering was asked for and nothing is selected, it returns an empty result. Otherwise it hands
 * off to a private helper that calls CreatableItemsQueries.GetCreatableItems and reworks the
 * result: it drops engineering datum types, removes repeated entries per category, or numbers each
 * type and narrows its applicable parents. The menu path queries twice, once without and once with
 * the selection, and pairs each type with its match from the selection query. It orders the result
 * through AimTaskObjectOrderedAndFilteredQueries.OrderByCategoryAndType and turns it into category
 * menu entries that hold type children. The class has no fields, and every call builds its own
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Melmedex.Core.DataModel;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataModel.ProjectSystem;
using Melmedex.Core.Commands;

using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Extensions;
using Melmedex.Study.Addin.GraphicsInterface;
using Melmedex.Study.Addin.GraphicsInterface.Interfaces;
using Melmedex.Study.Core;
using Melmedex.Study.Core.Common;
using Melmedex.Study.Core.Common.State;
using Melmedex.Study.Core.ExtensionMethods;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Queries.Core;
using Melmedex.Study.Queries.Core.TypeCategory;
using Melmedex.Study.Core.Common.Referencing;
using Melmedex.Study.Core.Objects;
using Melmedex.Study.Tasks;
using Melmedex.Study.Tasks.Logic.Queries;
using Melmedex.Study.Tasks.Logic;
using Melmedex.Study.Queries;
using Melmedex.Study.Services;
using Melmedex.Utilities;

namespace Melmedex.Study.Queries.CreateableItems
{
    /// <summary>
    /// These Queries extract the Creatable items information for a given target.
    /// </summary>
    public static class CreatableItems
    {
        /// <summary>
        /// Get the Creatable Items for a given target.
        /// </summary>
        /// <param name="item">The target to get the creatable items for.</param>
        /// <param name="filterToCurrentSelection">Whether to filter based on the item selected in the scene. </param>
        /// <param name="category">Filter the totality of creatable items to a certain category.</param>
        /// <param name="useParentsOfItem">Use parents of specified item. Useful when item is a category folder, such as Physics Conditions</param>
        /// <returns>A dictionary of the creatable item types.</returns>
        public static IDictionary<string, List<CreationInfoDTO>> GetCreatableItemsFilteredForEngineeringDatum(
            DataReference item,
            bool filterToCurrentSelection = false,
            string category = null,
            bool useParentsOfItem = false)
        {
            // A null selection is what the query receives when filtering is off, so the result is
            // then unfiltered by selection.
            LocationSet currentSelection = null;
            if (filterToCurrentSelection)
            {
                // GetSelection yields null when the item is null, has no container, does not bind
                // to a UserObject, or no graphics store exists.
                currentSelection = GetSelection(item);
                // Null and empty selections both end the call here, so a caller asking for
                // selection filtering never gets unfiltered results back.
                if (currentSelection.IsNullOrEmpty())
                {
                    return new Dictionary<string, List<CreationInfoDTO>>();
                }
            }
            // Engineering datum types are removed per category, and a category left with no
            // entries is dropped from the result.
            IDictionary<string, List<CreationInfoDTO>> returnValue = GetCreatableItemsInfoFilteredForEngineeringDatum(item, currentSelection, category, useParentsOfItem);

            return returnValue;
        }

        /// <summary>
        /// Extracts only the creatable item types for a given target.
        /// </summary>
        /// <param name="items">The Targets to get the creatable items for.</param>
        /// <param name="filterToCurrentSelection">Whether to filter based on the item selected in the scene. </param>
        /// <param name="category">Filter the totality of creatable items to a certain category.</param>
        /// <param name="useParentsOfItem">Use parents of specified item. Useful when item is a category folder, such as Physics Conditions</param>
        /// <returns>A TypeStringList of the creatable item types.</returns>
        public static List<string> GetUniqueCreatableTypes(
            List<DataReference> items,
            bool filterToCurrentSelection = false,
            string category = null,
            bool useParentsOfItem = false)
        {
            // Like the other entry points, this returns an empty list when selection filtering
            // finds nothing.
            LocationSet currentSelection = null;
            // Each item's selection is gathered, and the non-empty ones are merged into one set.
            if (filterToCurrentSelection)
            {
                foreach (DataReference selectedItem in items)
                {
                    LocationSet locationSet = GetSelection(selectedItem);
                    if (!locationSet.IsNullOrEmpty())
                    {
                        // The first non-empty set is used as it is, and later ones are combined
                        // through the two-set constructor. For items A, B and C where only A and C
                        // have a selection, the result combines A's and C's sets.
                        currentSelection = currentSelection == null ? locationSet : new LocationSet(currentSelection, locationSet);
                    }
                }
                // The result is empty only if no item gave a non-empty selection.
                if (currentSelection.IsNullOrEmpty())
                {
                    return new List<string>();
                }
            }
            // Only types are returned, not categories. A type offered under several categories
            // appears once.
            IDictionary<string, List<CreationInfo>> uniqueCreatableItems = GetUniqueCreatableItemsCreationInfo(items, currentSelection, category, useParentsOfItem);

            // Distinct keeps the first occurrence of each type, in the order the categories and
            // their lists are walked.
            return ConvertCreationInfoToTypeStringList(uniqueCreatableItems).Distinct().ToList();
        }

        /// <summary>
        /// Get the Unique Creatable Items for a given target.
        /// </summary>
        /// <param name="item">The target to get the creatable items for.</param>
        /// <param name="filterToCurrentSelection">Whether to filter based on the item selected in the scene. </param>
        /// <param name="category">Filter the totality of creatable items to a certain category.</param>
        /// <param name="useParentsOfItem">Use parents of specified item. Useful when item is a category folder, such as Physics Conditions</param>
        /// <returns>A dictionary of the creatable item types, with their creation info per category.</returns>
        public static IDictionary<string, List<CreationInfoDTO>> GetUniqueCreatableItems(
            DataReference item,
            bool filterToCurrentSelection = false,
            string category = null,
            bool useParentsOfItem = false)
        {
            LocationSet currentSelection = null;
            // The same gating as the engineering datum entry point applies here, but no types are
            // filtered out afterwards.
            if (filterToCurrentSelection)
            {
                currentSelection = GetSelection(item);
                if (currentSelection.IsNullOrEmpty())
                {
                    return new Dictionary<string, List<CreationInfoDTO>>();
                }
            }
            // This single-item overload also turns the result into DTOs, while the list overload
            // keeps domain CreationInfo objects.
            IDictionary<string, List<CreationInfoDTO>> uniqueCreatableItems = GetUniqueCreatableItemsCreationInfo(item, currentSelection, category, useParentsOfItem);

            return uniqueCreatableItems;
        }

        /// <summary>
        /// Extracts the ordered creatable items info for a collection of items.
        /// </summary>
        /// <param name="items">The Targets to get the creatable items for.</param>
        /// <param name="filterToCurrentSelection">Whether to filter based on the item selected in the scene. </param>
        /// <param name="category">Filter the totality of creatable items to a certain category.</param>
        /// <param name="useParentsOfItems">Use parents of specified item. Useful when item is a category folder, such as Physics Conditions</param>
        /// <returns>An order dictionary of the CreationInfoIndexDTO.</returns>
        public static IDictionary<string, List<CreationInfoIndexDTO>> GetOrderedCreatableItemsInfo(
            List<DataReference> items,
            bool filterToCurrentSelection = false,
            string category = null,
            bool useParentsOfItems = false)
        {
            LocationSet currentSelection = null;
            // The selection is merged from all items the same way as in GetUniqueCreatableTypes.
            if (filterToCurrentSelection)
            {
                foreach (DataReference selectedItem in items)
                {
                    LocationSet locationSet = GetSelection(selectedItem);
                    if (!locationSet.IsNullOrEmpty())
                    {
                        currentSelection = currentSelection == null ? locationSet : new LocationSet(currentSelection, locationSet);
                    }
                }

                // An empty dictionary is returned when filtering was asked for and no item has a
                // selection.
                if (currentSelection.IsNullOrEmpty())
                {
                    return new Dictionary<string, List<CreationInfoIndexDTO>>();
                }
            }
            // Every entry comes back with index 0 and the same creation info in both its plain and
            // its selection slot.
            IDictionary<string, List<CreationInfoIndexDTO>> uniqueCreatableItems = GetOrderedUniqueCreatableItemsCreationInfo(items, currentSelection, category, useParentsOfItems);
            return uniqueCreatableItems;
        }

        /// <summary>
        /// Extracts the ordered creatable items with their display text in the form of the ApplicationMenuEntryDTO.
        /// </summary>
        /// <param name="items">The DataReferences to run the query on.</param>
        /// <param name="category">Filter the totality of creatable items to a certain category.</param>
        /// <param name="useParentsOfItem">Use parents of specified item. Useful when item is a category folder, such as Physics Conditions</param>
        /// <returns>A list of ApplicationMenuEntry for a menu with all toplevel creatable items.</returns>
        public static List<ApplicationMenuEntryDTO> GetOrderedCreatableItemsWithDisplayTextFilteredForEngineeringDatumWithSelectionInfo(
            List<DataReference> items,
            string category = null,
            bool useParentsOfItem = false)
        {
            // There is no filterToCurrentSelection flag here. The helper always looks up the
            // selection itself, and it still returns results when nothing is selected.
            IDictionary<string, List<CreationInfoIndexDTO>> uniqueCreatableItems =
                GetOrderedCreatableItemsInfoFilteredForEngineeringDatumWithSelectionInfo(
                    items, category, useParentsOfItem);

            // Each category becomes one top-level entry, with its types as children.
            List<ApplicationMenuEntryDTO> MenuEntries =
                ConvertCreationInfoToApplicationMenuEntries(uniqueCreatableItems);

            return MenuEntries;
        }

        /// <summary>
        /// The item only serves as a gate. The selection itself comes from the selection interface
        /// obtained with a null argument, so it does not depend on which item passed the checks.
        /// </summary>
        private static LocationSet GetSelection(DataReference selectedItem)
        {

            if ((selectedItem == null) || (selectedItem.Container == null))
            {
                return null;
            }

            // The bound object is discarded, because only whether binding works matters here.
            if (!selectedItem.TryBind(out UserObject _))
            {
                return null;
            }

            IGraphicsInterfaceStore gfxInterface =
                GraphicsInterface.GetGraphicsInterfaceStore();

            // A null graphics store is reported as no selection, so callers fall back to their
            // empty or unfiltered path.
            if (gfxInterface == null)
            {
                return null;
            }

            ISelectionController selectionController =
                gfxInterface.GetSelectionInterface(null);
            // Whatever the controller returns is passed on, so callers must still test it with
            // IsNullOrEmpty.
            return selectionController.GetCurrentSelection();
        }

        private static IDictionary<string, List<CreationInfoDTO>> GetCreatableItemsInfoFilteredForEngineeringDatum(
            DataReference item,
            LocationSet currentSelection = null,
            string category = null,
            bool useParentsOfItem = false)
        {
            // These type strings are compared against each entry's TypeString in order to exclude
            // them.
            List<string> engineeringDatumTypesToFilter = TypeCategoryManager.GetEngineeringDatumObjectTypes().ToList();

            // This is the same query the list-based helpers call, here given a one-element list
            // built from the single item.
            IDictionary<string, List<CreationInfo>> wrappedItemCreationInfo = CreatableItemsQueries.GetCreatableItems(Melmedex.Utilities.ListOperations.Create(item), currentSelection, category, useParentsOfItem);

            Dictionary<string, List<CreationInfoDTO>> returnValue = new Dictionary<string, List<CreationInfoDTO>>();

            foreach (KeyValuePair<string, List<CreationInfo>> wrappedItem in wrappedItemCreationInfo)
            {
                // Entries whose type is an engineering datum type are removed. A category holding
                // types X (datum) and Y keeps only Y.
                List<CreationInfoDTO> tmp = wrappedItem.Value.Where(itemType => !engineeringDatumTypesToFilter.Contains(itemType.TypeString)).ToList().ToTransferObject();

                // A category whose every entry was filtered out is left out of the result and
                // never appears as an empty key.
                if (tmp.Any())
                {
                    returnValue.Add(wrappedItem.Key, tmp);
                }
            }
            return returnValue;
        }

        private static IDictionary<string, List<CreationInfoDTO>> GetUniqueCreatableItemsCreationInfo(
            DataReference item,
            LocationSet currentSelection = null,
            string category = null,
            bool useParentsOfItem = false)
        {
            // The query result is deduplicated in place and then converted.
            IDictionary<string, List<CreationInfo>> wrappedItemCreationInfo = CreatableItemsQueries.GetCreatableItems(Melmedex.Utilities.ListOperations.Create(item), currentSelection, category, useParentsOfItem);

            foreach (KeyValuePair<string, List<CreationInfo>> wrappedItem in wrappedItemCreationInfo)
            {
                // Get distinct will return one copy of each presumably idential entries from the list
                List<CreationInfo> uniqueCreationInfo = wrappedItem.Value.Distinct().ToList();

                // The list is cleared and refilled rather than replaced, because the dictionary
                // cannot be given a new value while it is being enumerated. The dictionary
                // therefore keeps its list objects, which now hold only first occurrences in their
                // original order.
                wrappedItem.Value.Clear();
                wrappedItem.Value.InsertRange(0, uniqueCreationInfo);
            }
            // The conversion to DTOs happens only after deduplication, so duplicates never reach
            // the DTO lists.
            return wrappedItemCreationInfo.ToTransferObject();
        }

        /// <summary>
        /// This overload returns domain objects so that GetUniqueCreatableTypes can read TypeString
        /// directly.
        /// </summary>
        private static IDictionary<string, List<CreationInfo>> GetUniqueCreatableItemsCreationInfo(
            List<DataReference> items,
            LocationSet currentSelection = null,
            string category = null,
            bool useParentsOfItems = false)
        {
            // Distinct depends on CreationInfo's own equality to decide which entries count as
            // repeats.
            IDictionary<string, List<CreationInfo>> wrappedItemCreationInfo = CreatableItemsQueries.GetCreatableItems(items, currentSelection, category, useParentsOfItems);

            foreach (KeyValuePair<string, List<CreationInfo>> wrappedItem in wrappedItemCreationInfo)
            {
                // Get distinct will return one copy of each presumably idential entries from the list
                List<CreationInfo> uniqueCreationInfo = wrappedItem.Value.Distinct().ToList();

                wrappedItem.Value.Clear();
                wrappedItem.Value.InsertRange(0, uniqueCreationInfo);
            }
            // The returned dictionary is the query's own result, with its lists rewritten in
            // place.
            return wrappedItemCreationInfo;
        }
        private static IDictionary<string, List<CreationInfoIndexDTO>> GetOrderedCreatableItemsInfoFilteredForEngineeringDatumWithSelectionInfo(
            List<DataReference> items,
            string category = null,
            bool useParentsOfItem = false)
        {
            // Engineering datum types are removed only from the selection-free result below.
            List<string> engineeringDatumTypesToFilter = TypeCategoryManager.GetEngineeringDatumObjectTypes().ToList();

            //First we query with no selection, then we re-query the same items with the current selection, if there is one.
            //The applicable parents found for the selection are kept beside the ones found without selection.
            IDictionary<string, List<CreationInfo>> wrappedItemCreationInfoWithNoSelectionFirst = CreatableItemsQueries.GetCreatableItems(items, null, category, useParentsOfItem);
            LocationSet currentSelection = null;

            // The selection is merged across items as in the public entry points, but an empty
            // outcome does not end the call here.
            foreach (DataReference selectedItem in items)
            {
                var locationSet = GetSelection(selectedItem);
                if (!locationSet.IsNullOrEmpty())
                {
                    currentSelection = currentSelection == null ? locationSet : new LocationSet(currentSelection, locationSet);
                }
            }
            IDictionary<string, List<CreationInfo>> wrappedItemCreationInfo;
            // With a selection, a second query runs. Without one, both names refer to the same
            // dictionary, so each entry's selection lookup later finds an entry with the same
            // category and type as itself.
            if (!currentSelection.IsNullOrEmpty())
            {
                wrappedItemCreationInfo = CreatableItemsQueries.GetCreatableItems(items, currentSelection, category, useParentsOfItem);

            }
            else
            {
                wrappedItemCreationInfo = wrappedItemCreationInfoWithNoSelectionFirst;
            }


            //Remove Engineering Datum entries from the first set.
            Dictionary<string, List<CreationInfo>> wrappedItemCreationInfoRemovedEngineeringDatum = new Dictionary<string, List<CreationInfo>>();

            // Only the selection-free result decides which categories and types appear. The
            // selection result is consulted only by category key and type, so its extra entries
            // and datum types are never used.
            foreach (KeyValuePair<string, List<CreationInfo>> wrappedItem in wrappedItemCreationInfoWithNoSelectionFirst)
            {
                List<CreationInfo> tmp = wrappedItem.Value.Where(itemType => !engineeringDatumTypesToFilter.Contains(itemType.TypeString)).ToList();

                if (tmp.Any())
                {
                    wrappedItemCreationInfoRemovedEngineeringDatum.Add(wrappedItem.Key, tmp);

                }
            }

            //Create new empty dictionary.
            Dictionary<string, List<CreationInfoIndex>> creatableItemsIndexedDictionary = new Dictionary<string, List<CreationInfoIndex>>();

            //Create a new dictionary with an ran index performed
            SortedDictionary<string, int> indexDictionary = new SortedDictionary<string, int>();

            // indexDictionary is shared across all categories, so it counts how often a type
            // appears across the whole result, not only within one category.
            foreach (KeyValuePair<string, List<CreationInfo>> wrappedItem in wrappedItemCreationInfoRemovedEngineeringDatum)
            {
                List<CreationInfoIndex> creationInfoIndexs = new List<CreationInfoIndex>();
                int index;
                foreach (CreationInfo creationInfo in wrappedItem.Value)
                {
                    string type = creationInfo.TypeString;
                    // The first time a type is seen it gets index 0, and each later sighting
                    // increments the count. If type T appears in category A and then in category
                    // B, A's entry gets 0 and B's gets 1.
                    if (indexDictionary.TryGetValue(type, out index))
                    {
                        indexDictionary[type] += 1;
                        index = indexDictionary[type];
                    }

                    else
                    {
                        indexDictionary.Add(type, 0);
                        index = 0;
                    }

                    // The default selection counterpart has an empty parent list, so a type
                    // missing from the selection query ends up with no selection parents.
                    CreationInfo relevantCreationInfoForSelection = new CreationInfo(creationInfo, new List<DataReference>());
                    //First Look if the current entry exists in the second query. If it does, get the creationinfo that matches the current wrapper
                    wrappedItemCreationInfo.TryGetValue(wrappedItem.Key, out var list);
                    if (list != null)
                    {
                        var filteredlist = list.Where(crInfo => crInfo.TypeString.Equals(type)).ToList();
                        if (filteredlist.Any())
                        {
                            relevantCreationInfoForSelection = filteredlist.FirstOrDefault();
                        }
                    }

                    // Each indexed entry pairs the selection-free info, its selection counterpart
                    // and the running index.
                    CreationInfoIndex creationInfoIndex = new CreationInfoIndex(creationInfo, relevantCreationInfoForSelection, index);
                    creationInfoIndexs.Add(creationInfoIndex);
                }

                creatableItemsIndexedDictionary.Add(wrappedItem.Key, creationInfoIndexs);
            }

            // The anchor is only taken from the first item whose type name is Task. If that one
            // fails to bind, later Task items are not tried.
            DataReference anchorObject = null;
            var taskDataReferences = items.Where(dref => dref.Type == typeof(Task).Name).ToList();
            if (taskDataReferences.Any() && taskDataReferences.First().TryBind<Task>(out var task))
            {
                // Bind may give null, and then no anchor is set and the later fallback rules
                // apply.
                var anchorUserObject = TaskQueryLogic.GetAnchorObject(task).Bind<UserObject>();
                if (anchorUserObject != null)
                {
                    anchorObject = anchorUserObject.GetDataReference();
                }

            }

            // These are the passed-in items that are physics regions. They can become the only
            // parents of region-bound types.
            var physicsRegions = items.Where(dRef => TypeQueries.IsObjectOfType(dRef, typeof(PhysicsRegion).Name)).ToList();

            Dictionary<string, List<CreationInfoIndexDTO>> creatableItemOrderedByIndexDictionary = new Dictionary<string, List<CreationInfoIndexDTO>>();
            foreach (KeyValuePair<string, List<CreationInfoIndex>> creationInfoIndexList in creatableItemsIndexedDictionary)
            {
                string key = creationInfoIndexList.Key;
                List<CreationInfoIndex> creationInfoIndexs = creationInfoIndexList.Value;
                List<CreationInfoIndexDTO> orderedByIndexCreationInfo = new List<CreationInfoIndexDTO>();
                foreach (var creationInfoIndex in creationInfoIndexs)
                {

                    CreationInfo copyCreationInfo;
                    CreationInfo copyCreationInfoForSelection;
                    var applicableParents = creationInfoIndex.CreationInfo.ApplicableParents;
                    var applicableParentsForSelection = creationInfoIndex.CreationInfoForSelection.ApplicableParents;
                    List<DataReference> filteredApplicableParents = new List<DataReference>();
                    List<DataReference> filteredApplicableParentsForSelection = new List<DataReference>();
                    string infoTypeString = creationInfoIndex.CreationInfo.TypeString;
                    // Only applicable parents that are themselves among the passed physics regions
                    // survive this filter, for both the plain and the selection parents.
                    var filteredByPhysicsRegion = applicableParents.Where(physicsRegions.Contains).ToList();
                    var filteredByPhysicsRegionForSelection =
                        applicableParentsForSelection.Where(physicsRegions.Contains).ToList();

                    // Region-bound categories and types whose parents include a passed region use
                    // those regions. The selection parents are limited to the regions found in the
                    // selection result and may stay empty.
                    if (filteredByPhysicsRegion.Any() &&
                        IsFluidTypeThatRequiresPhyscisRegionParent(key, infoTypeString))
                    {
                        filteredApplicableParents.AddRange(filteredByPhysicsRegion);
                        if (filteredByPhysicsRegionForSelection.Any())
                        {
                            filteredApplicableParentsForSelection.AddRange(filteredByPhysicsRegionForSelection);
                        }

                    }
                    else if (anchorObject != null)
                    {
                        filteredApplicableParents.Add(anchorObject);
                        filteredApplicableParentsForSelection.Add(anchorObject);
                    }
                    else
                    {
                        // With no region and no anchor, only the first applicable parent is kept.
                        // If there is none, every passed item becomes a parent.
                        if (applicableParents.Any())
                        {
                            DataReference first = applicableParents.First();
                            filteredApplicableParents.Add(first);
                        }
                        else
                        {
                            filteredApplicableParents.AddRange(items);
                        }

                        // The selection list has no fallback to the items, so it stays empty when
                        // the selection query gave no parents.
                        if (applicableParentsForSelection.Any())
                        {
                            DataReference first = applicableParentsForSelection.First();
                            filteredApplicableParentsForSelection.Add(first);
                        }

                    }

                    // Both infos are rebuilt with the narrowed parent lists before they are
                    // converted to DTOs.
                    copyCreationInfo = new CreationInfo(creationInfoIndex.CreationInfo, filteredApplicableParents);
                    copyCreationInfoForSelection = new CreationInfo(creationInfoIndex.CreationInfoForSelection, filteredApplicableParentsForSelection);
                    orderedByIndexCreationInfo.Add(
                        new CreationInfoIndexDTO(copyCreationInfo.ToTransferObject(), copyCreationInfoForSelection.ToTransferObject(), creationInfoIndex.Index));
                }

                creatableItemOrderedByIndexDictionary.Add(key, orderedByIndexCreationInfo);

            }

            // The final order of categories and types is left to OrderByCategoryAndType, which
            // also receives the original items.
            IDictionary<string, List<CreationInfoIndexDTO>> orderedCreatableItemsByCategory = AimTaskObjectOrderedAndFilteredQueries.OrderByCategoryAndType(items, creatableItemOrderedByIndexDictionary);
            return orderedCreatableItemsByCategory;
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive, so a category name must match one of the
        /// six literals exactly. A type whose category is PhysicsOptions qualifies in any category.
        /// </summary>
        private static bool IsFluidTypeThatRequiresPhyscisRegionParent(string category, string typeString)
        {
            if (category.Equals("Fluid Flow Conditions") ||
                category.Equals("Structural Conditions") ||
                category.Equals("Electromagnetic Conditions") ||
                category.Equals("Solid Thermal Conditions") ||
                category.Equals("Initial Conditions") ||
                category.Equals("Solver Options") ||
                TypeCategoryQueries.GetTypeCategory(typeString).Equals(typeof(Melmedex.Study.Core.Common.PhysicsOptions).Name))
            {
                return true;
            }

            return false;
        }


        private static IDictionary<string, List<CreationInfoIndexDTO>> GetOrderedUniqueCreatableItemsCreationInfo(
            List<DataReference> items,
            LocationSet currentSelection = null,
            string category = null,
            bool useParentsOfItem = false)
        {
            // Unlike the selection-paired path, nothing is removed for engineering datum here and
            // no running index is kept.
            IDictionary<string, List<CreationInfo>> wrappedItemCreationInfo = CreatableItemsQueries.GetCreatableItems(items, currentSelection, category, useParentsOfItem);

            Dictionary<string, List<CreationInfoIndexDTO>> creatableItemOrderedByIndexDictionary = new Dictionary<string, List<CreationInfoIndexDTO>>();
            foreach (KeyValuePair<string, List<CreationInfo>> wrappedItem in wrappedItemCreationInfo)
            {
                // Get distinct will return one copy of each presumably idential entries from the list
                List<CreationInfo> uniqueCreationInfo = wrappedItem.Value.Distinct().ToList();

                List<CreationInfoIndexDTO> orderedByIndexCreationInfo = new List<CreationInfoIndexDTO>();
                foreach (var creationInfo in uniqueCreationInfo)
                {
                    // The same info fills both slots with index 0, so menu consumers see no
                    // difference between plain and selection data on this path.
                    orderedByIndexCreationInfo.Add(
                        new CreationInfoIndexDTO(creationInfo.ToTransferObject(), creationInfo.ToTransferObject(), 0));
                }

                creatableItemOrderedByIndexDictionary.Add(wrappedItem.Key, orderedByIndexCreationInfo);
            }
            // The same ordering query as the selection-paired path puts categories and types in
            // their final order.
            var orderedCreatableItemsByCategory = AimTaskObjectOrderedAndFilteredQueries.OrderByCategoryAndType(items, creatableItemOrderedByIndexDictionary);
            return orderedCreatableItemsByCategory;
        }
        /// <summary>
        /// Types are flattened category by category, and repeats across categories are kept for the
        /// caller to remove.
        /// </summary>
        private static List<string> ConvertCreationInfoToTypeStringList(IDictionary<string, List<CreationInfo>> creatableItems)
        {
            List<string> creatableTypes = new List<string>();

            foreach (string category in creatableItems.Keys)
            {
                List<CreationInfo> creationInfoList = creatableItems[category];
                if (creationInfoList.Any())
                {
                    creatableTypes.AddRange(creationInfoList
                        .Select(info => info.TypeString));
                }
            }
            return creatableTypes;
        }

        private static IDictionary<string, List<KeyValuePair<string, string>>> ConvertCreationInfoToTypeStringAndDisplayText(IDictionary<string, List<CreationInfo>> creatableItems)
        {
            // A SortedDictionary orders the categories by key with the default string comparer.
            IDictionary<string, List<KeyValuePair<string, string>>> creatableTypes = new SortedDictionary<string, List<KeyValuePair<string, string>>>();

            foreach (string category in creatableItems.Keys)
            {
                List<CreationInfo> creationInfoList = creatableItems[category];
                // Categories with empty lists get no key at all.
                if (creationInfoList.Any())
                {
                    List<KeyValuePair<string, string>> pairList = new List<KeyValuePair<string, string>>();
                    foreach (CreationInfo creationInfo in creationInfoList)
                    {
                        pairList.Add(new KeyValuePair<string, string>(creationInfo.TypeString, creationInfo.DisplayText));
                    }

                    // Each pair holds the type string as key and its display text as value, in
                    // list order.
                    creatableTypes[category] = pairList;
                }
            }
            return creatableTypes;
        }
        /// <summary>
        /// Each category becomes one entry whose children are its types, in the order given.
        /// </summary>
        private static List<ApplicationMenuEntryDTO> ConvertCreationInfoToApplicationMenuEntries(IDictionary<string, List<CreationInfoIndexDTO>> creatableItems)
        {
            List<ApplicationMenuEntryDTO> menuEntryList = new List<ApplicationMenuEntryDTO>();

            foreach (KeyValuePair<string, List<CreationInfoIndexDTO>> category in creatableItems)
            {
                // Category entries always carry "0" as their identifier, and the category name
                // serves as both name and display text.
                ApplicationMenuEntryDTO categoryApplicationMenuEntry = new ApplicationMenuEntryDTO("0",category.Key, category.Key, "", false);
                foreach (var createInfo in category.Value)
                {
                    // The index is written with the invariant culture, so index 1 always becomes
                    // "1" whatever the locale.
                    ApplicationMenuEntryDTO typeApplicationMenuEntry = new ApplicationMenuEntryDTO(createInfo.Index.ToString(CultureInfo.InvariantCulture), createInfo.CreationInfo.TypeString, createInfo.CreationInfo.DisplayText, "", false);
                    SetTypeMenuEntryShouldUseFeatureSet(createInfo, typeApplicationMenuEntry);
                    SetTypeMenuEntryHasCopyFromObjectsAvailable(createInfo, typeApplicationMenuEntry);
                    // Parents are mapped back to domain references, and only those that bind to a
                    // UserObject are added. Other parents are skipped without notice.
                    foreach (var applicableParent in createInfo.CreationInfo.ApplicableParents)
                    {
                        if (applicableParent.ToDomainObject().TryBind<UserObject>(out var userObject))
                        {
                            typeApplicationMenuEntry.MostApplicableParents.Add(userObject.GetDataReference().ToTransferObject());
                        }
                    }
                    // Selection parents go through the same binding filter into a separate list,
                    // so the two parent sets stay apart on the entry.
                    foreach (var applicableParent in createInfo.CreationInfoForSelection.ApplicableParents)
                    {
                        if (applicableParent.ToDomainObject().TryBind<UserObject>(out var userObject))
                        {
                            typeApplicationMenuEntry.MostApplicableParentsForSelection.Add(userObject.GetDataReference().ToTransferObject());
                        }
                    }
                    categoryApplicationMenuEntry.Children.Add(typeApplicationMenuEntry);
                }
                menuEntryList.Add(categoryApplicationMenuEntry);
            }
            return menuEntryList;
        }

        /// <summary>
        /// Only MaterialAssignment entries switch on the submenu feature set. Other entries keep
        /// the value already set on the DTO.
        /// </summary>
        private static void SetTypeMenuEntryShouldUseFeatureSet(CreationInfoIndexDTO createInfo, ApplicationMenuEntryDTO typeApplicationMenuEntry)
        {
            if (createInfo.CreationInfo.TypeString.Equals(typeof(MaterialAssignment).Name))
            {
                typeApplicationMenuEntry.UseSubmenuFeatureSet = true;
            }
        }

        /// <summary>
        /// Copy-from sources are searched for MaterialAssignment entries only.
        /// </summary>
        private static void SetTypeMenuEntryHasCopyFromObjectsAvailable(CreationInfoIndexDTO createInfo, ApplicationMenuEntryDTO typeApplicationMenuEntry)
        {
            if (createInfo.CreationInfo.TypeString.Equals(typeof(MaterialAssignment).Name))
            {
                GetEntitiesThatSupportCopyFrom(createInfo, typeApplicationMenuEntry);
            }
        }

        /// <summary>
        /// For each applicable parent held in the task cache, the graph walk starts at that task
        /// and takes the first task matched by ModelTaskVisitor. It then looks at all downstream
        /// tasks of that match, not of the selected task.
        /// </summary>
        private static void GetEntitiesThatSupportCopyFrom(CreationInfoIndexDTO createInfo, ApplicationMenuEntryDTO typeApplicationMenuEntry)
        {
            // The set accumulates across all parents, so an object reached from several parents is
            // listed once.
            HashSet<UserObject> userObjects = new HashSet<UserObject>();
            Task selectedTask;
            foreach (var applicableParent in createInfo.CreationInfo.ApplicableParents)
            {
                if (TaskCacheClient.Instance.TryGetTask(applicableParent.ToDomainObject(), out selectedTask))
                {
                    Task firstPhysicsSetup = TaskGraphTraversalQueryLogic.GetMatchingTasksByTraversingGraphStartingWithGivenTask(
                            CurrentContext.AsQueryContext, new ModelTaskVisitor(), selectedTask)
                        .FirstOrDefault();
                    if (firstPhysicsSetup != null)
                    {
                        var allDownstreamTasks = TaskGraphManagementQueryLogic.GetAllDownstreamTasks(firstPhysicsSetup.GetDataReference());
                        foreach (var dataRef in allDownstreamTasks)
                        {
                            // Only downstream tasks of the same task type, other than the selected
                            // task itself, are considered. The source task never offers its own
                            // objects to copy from.
                            // A task whose anchor binds to no UserObject has no children to offer.
                            if (dataRef.TryBind<Task>(out var downstreamTask) && downstreamTask.TaskType.Equals(selectedTask.TaskType) && !downstreamTask.Equals(selectedTask)
                                && downstreamTask.Anchor.TryBind<UserObject>(out var downstreamAnchorObject))
                            {
                                // Children of the anchor that have the entry's type are collected,
                                // including moved and connected ones as the flags request.
                                foreach (var physicsRegion in downstreamAnchorObject.GetChildObjects(createInfo.CreationInfo.TypeString, GetObjectsFlags.WithMoved | GetObjectsFlags.WithConnected))
                                {
                                    userObjects.Add(physicsRegion);
                                }
                            }
                        }

                        // This is assigned on every matching parent, but the set only grows, so
                        // the last assignment holds everything collected. If no parent leads to a
                        // matched task, the property is left unchanged.
                        typeApplicationMenuEntry.TypeSupportsCopyFrom = new List<AimObjectDTO>(userObjects.Select(obj => obj.GetDataReference().ToTransferObject()));
                    }
                }
            }
        }

    }
}
