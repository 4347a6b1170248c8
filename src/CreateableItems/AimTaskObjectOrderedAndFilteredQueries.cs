/*
 * Orders category-keyed lists of creatable items for display, driven by the tasks reachable from a
 * set of data references. OrderByCategoryAndType collects tasks bound directly, reached through a
 * task group, or containing a bound user object. When there are such tasks,
 * OrderedByDataReferenceType builds a category sequence from per-task-type input lists, a fixed
 * auxiliary list, and output lists. Within each category it moves one item per listed type to the
 * front and sorts the rest by display text. When there are none, every category is simply sorted
 * by display text. The two GetContained methods separately return a fixed display order of
 * category labels and type names for one task context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.DataModel;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Core.ExtensionMethods;
using Melmedex.Study.Core.Objects;
using Melmedex.Study.Queries.Tasks;
using Melmedex.Study.Services.Controls.Meshing;
using Melmedex.Study.Tasks;
using Melmedex.Study.Tasks.Logic.Queries;
using Melmedex.Study.Tasks.Groups;

namespace Melmedex.Study.Queries.CreateableItems
{
  /// <summary>
  ///   The AIM Task specific queries for Ordering and Filtering CreateableItems and their display categories output,
  /// </summary>
  public static class AimTaskObjectOrderedAndFilteredQueries
  {
    /// <summary>
    /// Returns a reordered copy of the category map, or the very same dictionary instance when
    /// there are no references or no categories.
    /// </summary>
    internal static IDictionary<string, List<CreationInfoIndexDTO>> OrderByCategoryAndType(List<DataReference> dataRefs, IDictionary<string, List<CreationInfoIndexDTO>> unorderedDict)
    {
      if (!dataRefs.Any() || !unorderedDict.Keys.Any())
      {
        return unorderedDict;
      }

      // If a Task is in the DataRef List or contained in the taskgroup or contains a UserObject. The we may have some aim specific ordering to do.
      var tasksThatApplyCatAndTypeOrdering = GetTasksThatApplyCategoryAndTypeOrdering(dataRefs).Distinct().ToList();

      // Distinct matters because OrderedByDataReferenceType feeds these tasks to ToDictionary,
      // which throws on a repeated key. A task selected directly and also through its group or one
      // of its user objects would otherwise appear twice.
      if (tasksThatApplyCatAndTypeOrdering.Any())
      {
        return OrderedByDataReferenceType(tasksThatApplyCatAndTypeOrdering, unorderedDict);
      }

      // Order everything by the DisplayText.
      var retVal = new SortedDictionary<string, List<CreationInfoIndexDTO>>();
      // Without task-driven ordering, categories come out in the SortedDictionary's key order.
      foreach (var keyValuePair in unorderedDict)
      {
        // OrderBy is a stable sort, so items with equal display text keep their incoming relative
        // order.
        List<CreationInfoIndexDTO> displayTextOrdered = keyValuePair.Value.OrderBy(
          (CreationInfoIndexDTO createInfo) =>
          {
            return createInfo.CreationInfo.DisplayText;
          }).ToList();
        retVal.Add(keyValuePair.Key, displayTextOrdered);
      }

      return retVal;
    }

    /// <summary>
    /// Lazy iterator. The three TryBind checks are independent rather than else-if, so nothing
    /// stops one reference from yielding through more than one branch. Repeats are removed by the
    /// caller.
    /// </summary>
    private static IEnumerable<Task> GetTasksThatApplyCategoryAndTypeOrdering(IEnumerable<DataReference> dataReferences)
    {
      foreach (DataReference dataReference in dataReferences)
      {
        if (dataReference.TryBind(out Task boundTask))
        {
          yield return boundTask;
        }
        if (dataReference.TryBind(out TaskGroup taskGroup))
        {
          foreach (Task groupTask in taskGroup.GetTasks())
          {
            yield return groupTask;
          }
        }
        if (dataReference.TryBind(out UserObject userObject))
        {
          // A user object that no task contains yields nothing.
          Task containingTask = UserObjectToTaskQueryLogic.GetTaskThatContainsUserObject(userObject);
          if (containingTask != null)
          {
            yield return containingTask;
          }
        }
      }
    }

    /// <summary>
    /// Produces a dictionary whose enumeration order follows the computed category sequence, with
    /// unlisted categories appended alphabetically. Items inside each category are then reordered
    /// by type and name.
    /// </summary>
    private static IDictionary<string, List<CreationInfoIndexDTO>> OrderedByDataReferenceType(IEnumerable<Task> tasksToOrderBy,
                                                                                             IDictionary<string, List<CreationInfoIndexDTO>> unorderedDict)
    {
      if (tasksToOrderBy != null)
      {
        List<string> orderedCategories = new List<string>();

        List<string> orderedTypes = new List<string>();
        // The task type string may be null. Each GetOrdered helper maps null to an empty sequence.
        var taskDict = tasksToOrderBy.ToDictionary(task => task, TaskQueryLogic.GetTaskType);

        // Input categories for all tasks come first, then the auxiliary categories, then output
        // categories. For example, a Meshing task's "Metrics" lands after "Construction Geometry".
        foreach (var taskAndType in taskDict)
        {
          string taskType = taskAndType.Value;
          orderedCategories.AddRange(GetOrderedCategoriesForTaskInputObjects(taskType, taskAndType.Key));
          orderedTypes.AddRange(GetOrderedTypesForInputObjects(taskType));
        }

        // The auxiliary block does not depend on task type, so it is added once between the input
        // and output blocks.
        orderedCategories.AddRange(GetOrderedCategoriesForTaskAuxiliaryDefinitions());

        foreach (var taskAndType in taskDict)
        {
          string taskType = taskAndType.Value;
          orderedCategories.AddRange(GetOrderedCategoriesForTaskOutputObjects(taskType));
        }

        // Collapses repeats such as "Solver Options" and "Monitors", which appear for both Physics
        // Definition and Solve Physics tasks, so each category is placed once.
        orderedCategories = orderedCategories.Distinct().ToList();
        orderedTypes = orderedTypes.Distinct().ToList();

        // categoryItemsOrderedByType receives categories in computed order. retVal is a
        // SortedDictionary used only to sort the leftovers. missingCategoryItems is the returned
        // dictionary and ends up holding every category, not only leftovers.
        IDictionary<string, List<CreationInfoIndexDTO>> categoryItemsOrderedByType = new Dictionary<string, List<CreationInfoIndexDTO>>();
        IDictionary<string, List<CreationInfoIndexDTO>> retVal = new SortedDictionary<string, List<CreationInfoIndexDTO>>();
        Dictionary<string, List<CreationInfoIndexDTO>> missingCategoryItems = new Dictionary<string, List<CreationInfoIndexDTO>>();

        // Listed categories with no items in the input are skipped, so the result only ever
        // contains the input's keys.
        foreach (string ordered in orderedCategories)
        {
          if (unorderedDict.ContainsKey(ordered))
          {
            categoryItemsOrderedByType.Add(ordered, unorderedDict[ordered]);
          }
        }

        // Lazy filter for categories the computed sequence did not mention. It is enumerated only
        // after the loop above has finished filling categoryItemsOrderedByType.
        IEnumerable<KeyValuePair<string, List<CreationInfoIndexDTO>>> missing = unorderedDict.Where(
          (KeyValuePair<string, List<CreationInfoIndexDTO>> dictItem) =>
          {
            return !categoryItemsOrderedByType.Keys.Contains(dictItem.Key);
          });

        // Adding through ICollection inserts into the SortedDictionary, which keeps the leftover
        // categories in key order.
        foreach (KeyValuePair<string, List<CreationInfoIndexDTO>> item in missing)
        {
          ((ICollection<KeyValuePair<string, List<CreationInfoIndexDTO>>>)retVal).Add(item);
        }

        // Leftovers are appended after the ordered ones. For example, ordered [Physics Modeling,
        // Behaviors] plus leftovers Zeta and Alpha enumerate as Physics Modeling, Behaviors,
        // Alpha, Zeta.
        foreach (KeyValuePair<string, List<CreationInfoIndexDTO>> missingItem in retVal)
        {
          ((ICollection<KeyValuePair<string, List<CreationInfoIndexDTO>>>)categoryItemsOrderedByType).Add(missingItem);
        }

        // Each category's items are reordered independently and copied into the result under the
        // same key.
        foreach (KeyValuePair<string, List<CreationInfoIndexDTO>> keyValuePair in categoryItemsOrderedByType)
        {
          KeyValuePair<string, List<CreationInfoIndexDTO>> keyValuePairLocal = keyValuePair;
          List<CreationInfoIndexDTO> categoryCreatableItems = keyValuePairLocal.Value;

          List<CreationInfoIndexDTO> orderedByName = categoryCreatableItems.OrderBy(
            (CreationInfoIndexDTO createInfo) =>
            {
              return createInfo.CreationInfo.DisplayText;
            }).ToList();

          // orderedTypes is the union across all tasks, not a per-category list, so any category
          // holding a listed type gets promotion.
          List<CreationInfoIndexDTO> itemsForContainingType = orderedByName.Where((CreationInfoIndexDTO creatInfo) => orderedTypes.Contains(creatInfo.CreationInfo.TypeString)).ToList();
          if (itemsForContainingType.Any())
          {
            var orderedCreationInfos = new List<CreationInfoIndexDTO>();
            // Only the first item of each type, by display text, is promoted. For example, with
            // types [PhysicsRegion, MaterialAssignment] and items "B Reg"(PhysicsRegion), "A
            // Reg"(PhysicsRegion), "C Mat"(MaterialAssignment), "Aa X"(other), the result is A
            // Reg, C Mat, Aa X, B Reg.
            foreach (string strType in orderedTypes)
            {
              List<CreationInfoIndexDTO> itemsOfType = itemsForContainingType.Where((CreationInfoIndexDTO ci) => ci.CreationInfo.TypeString.Equals(strType)).ToList();
              if (itemsOfType.Any())
              {
                orderedCreationInfos.Add(itemsOfType.First());
              }
            }
            // The remaining items follow in name order. The Contains check keeps the promoted
            // items from being listed twice.
            foreach (CreationInfoIndexDTO orderedByNameCi in orderedByName)
            {
              if (!orderedCreationInfos.Contains(orderedByNameCi))
              {
                orderedCreationInfos.Add(orderedByNameCi);
              }
            }

            missingCategoryItems.Add(keyValuePairLocal.Key, orderedCreationInfos);
          }
          else
          {
            // With no promotable types present, the category is just sorted by display text.
            missingCategoryItems.Add(keyValuePairLocal.Key, orderedByName);
          }
        }

        return missingCategoryItems;
      }

      // With a null task sequence the input dictionary itself is returned unchanged.
      return unorderedDict;
    }

    /// <summary>
    /// Type names used for in-category promotion. Only Physics Definition and Results Evaluation
    /// define any, and the list order is the promotion order.
    /// </summary>
    private static IEnumerable<string> GetOrderedTypesForInputObjects(string taskType)
    {
      if (taskType != null)
      {
        switch (taskType)
        {
          case "Physics Definition":
            return new List<string>
            {
              typeof(Melmedex.Study.Core.Common.PhysicsRegion).Name,
              typeof(Melmedex.Study.Core.Common.MaterialAssignment).Name,
              typeof(Melmedex.Study.Core.Common.PhysicsOptions).Name,
              typeof(Melmedex.Study.Core.Common.Referencing.SelectionSet).Name
            };

          case "Results Evaluation":
            return new List<string>
            {
              typeof(Melmedex.Study.Core.Common.Post.ContourResult).Name,
              typeof(Melmedex.Study.Core.Common.Post.VectorResult).Name,
              typeof(Melmedex.Study.Core.Common.Post.SingleValueResult).Name,
              typeof(Melmedex.Study.Core.Common.Locators.QuantityDependent.IsoSurface).Name,
              typeof(Melmedex.Study.Core.Common.Locators.QuantityDependent.StreamLine).Name,
              typeof(Melmedex.Study.Core.Common.Post.TableResult).Name
            };
        }
      }

      return Enumerable.Empty<string>();
    }

    /// <summary>
    /// The optional task is read only in the Meshing case, where its anchor object decides the
    /// categories.
    /// </summary>
    private static IEnumerable<string> GetOrderedCategoriesForTaskInputObjects(string taskType,
                                                                               Task task = null)
    {
      if (taskType != null)
      {
        switch (taskType)
        {
          case "Physics Definition":
            return new List<string>
            {
              "Physics Modeling",
              "Behaviors",
              "Physics Options",
              "Electromagnetic Conditions",
              "Fluid Flow Conditions",
              "Solid Thermal Conditions",
              "Structural Conditions",
              "Optimization Conditions",
              "Symmetry Conditions",
              "Interface Conditions",
              "Initial Conditions",
              "Solver Options",
              "Monitors"
            };

          case "Solve Physics":
            return new List<string>
            {
              "Solver Options",
              "Monitors"
            };

          case "Volume Wrapping":
            return new List<string>
            {
              "Volume Definitions",
              "Size Controls",
              "Capping Surfaces"
            };

          case "Meshing":
            // If the anchor does not bind as a UserObject, or is not a Meshing object, control
            // reaches the break and the method returns an empty sequence.
            UserObject anchorUserobject = TaskQueryLogic.GetAnchorObject(task).Bind<UserObject>();
            if (anchorUserobject != null)
            {
              if (anchorUserobject is Meshing meshingUserObject)
              {
                var meshingOrderedCategories = new List<string>();
                switch (meshingUserObject.MeshingTechnologyType)
                {
                  // The inflation-centric technology adds "Incremental Mesh" first and "Size
                  // Controls" after "Mesh Controls". Every other technology gets only "Mesh
                  // Controls".
                  case MeshingTechnology.inflationcentric:
                    meshingOrderedCategories.Add("Incremental Mesh");
                    meshingOrderedCategories.Add("Mesh Controls");
                    meshingOrderedCategories.Add("Size Controls");
                    break;
                  default:
                    meshingOrderedCategories.Add("Mesh Controls");
                    break;
                }

                return meshingOrderedCategories;
              }
            }

            break;

          case "Virtual Topology":
            return new List<string>
            {
              "Virtual Operations"
            };

          case "Results Evaluation":
            return new List<string>
            {
              "Results"
            };
          case "Import":
            return new List<string>
            {
              "Sources",
              "Section Definitions"
            };
          case "Configuration":
            return new List<string>
            {
              "Configure Controls",
              "Capping Surfaces",
              "Boxes"
            };
        }
      }
      return Enumerable.Empty<string>();
    }

    /// <summary>
    /// Fixed list placed between input and output categories on every task-driven ordering call.
    /// </summary>
    private static IEnumerable<string> GetOrderedCategoriesForTaskAuxiliaryDefinitions()
    {
      return new List<string>
      {
        "Selection Sets",
        "Reference Frames",
        "Construction Geometry"
      };
    }

    /// <summary>
    /// Only Meshing has an output category. Every other type, including null, yields none.
    /// </summary>
    private static IEnumerable<string> GetOrderedCategoriesForTaskOutputObjects(string taskType)
    {
      if (taskType != null)
      {
        if (taskType == "Meshing")
        {
          return new List<string>
            {
              "Metrics"
            };
        }
      }

      return Enumerable.Empty<string>();
    }

    /// <summary>
    /// Display order for objects contained in a single task. The entries mix category labels with
    /// type names taken from typeof(...).Name. It returns a new list on each call, which is empty
    /// when the reference does not bind as a task, the type is unknown, or a Meshing task's anchor
    /// is not a Meshing object.
    /// </summary>
    internal static List<string> GetContainedObjectDisplayOrderForCategoryAndTypes(DataReference taskDataRefContext)
    {
      if (taskDataRefContext.TryBind(out Task task))
      {
        string taskType = TaskQueryLogic.GetTaskType(task);
        if (taskType != null)
        {
          switch (taskType)
          {
            case "Physics Definition":
              return new List<string>
              {
                typeof(Melmedex.Study.Core.Common.PhysicsRegion).Name,
                typeof(Melmedex.Study.Core.Common.MaterialAssignment).Name,
                "Physics Options",
                "Electromagnetic Conditions",
                "Fluid Flow Conditions",
                "Solid Thermal Conditions",
                "Structural Conditions",
                "Optimization Conditions",
                "Symmetry Conditions",
                "Interface Conditions",
                "Initial Conditions"
              };

            case "Solve Physics":
              return new List<string>
              {
                "Solver Options",
                "Monitors"
              };

            // Here the capping surface appears as a type name, whereas
            // GetOrderedCategoriesForTaskInputObjects uses the "Capping Surfaces" category label.
            case "Volume Wrapping":
              return new List<string>
              {
                "Volume Definitions",
                "Size Controls",
                typeof(Melmedex.Study.Core.Common.Locators.AnalyticGeometry.CappingSurface).Name
              };

            case "Meshing":
              // Same anchor check as in the category lookup above. A non-Meshing anchor falls
              // through to the empty list.
              UserObject anchorUserobject = TaskQueryLogic.GetAnchorObject(task).Bind<UserObject>();
              if (anchorUserobject != null)
              {
                if (anchorUserobject is Meshing meshingUserObject)
                {
                  var meshingOrderedCategories = new List<string>();
                  switch (meshingUserObject.MeshingTechnologyType)
                  {
                    case MeshingTechnology.inflationcentric:
                      meshingOrderedCategories.Add("Incremental Mesh");
                      meshingOrderedCategories.Add("Mesh Controls");
                      meshingOrderedCategories.Add("Size Controls");
                      break;
                    default:
                      meshingOrderedCategories.Add("Mesh Controls");
                      break;
                  }

                  return meshingOrderedCategories;
                }
              }

              break;

            case "Virtual Topology":
              return new List<string>
              {
                "Virtual Operations"
              };

            case "Results Evaluation":
              return new List<string>
              {
                "Results"
              };
            case "Import":
              return new List<string>
              {
                "Sources",
                "Section Definitions"
              };
            // Configuration lists the capping surface and primitive box by type name rather than
            // by the "Capping Surfaces" and "Boxes" labels used for categories.
            case "Configuration":
              return new List<string>
              {
                "Configure Controls",
                typeof(Melmedex.Study.Core.Common.Locators.AnalyticGeometry.CappingSurface).Name,
                typeof(Melmedex.Study.Services.Controls.Geometry.PrimitiveBox).Name
              };
          }
        }
      }

      var emptyRetVal = new List<string>();
      return emptyRetVal;
    }

    /// <summary>
    /// Auxiliary-definition order for a single task context. Solve Physics, Virtual Topology and
    /// Import have no case, so they get an empty list.
    /// </summary>
    internal static List<string> GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(DataReference taskDataRefContext)
    {
      if (taskDataRefContext.TryBind(out Task task))
      {
        string taskType = TaskQueryLogic.GetTaskType(task);
        if (taskType != null)
        {
          switch (taskType)
          {
            case "Physics Definition":
              return new List<string>
              {
                typeof(Melmedex.Study.Core.Common.Referencing.SelectionSet).Name,
                typeof(Melmedex.Study.Core.Common.ReferenceFrames.ReferenceFrame).Name,
                "Construction Geometry"
              };

            case "Volume Wrapping":
              return new List<string>
              {
                typeof(Melmedex.Study.Core.Common.Referencing.SelectionSet).Name,
                typeof(Melmedex.Study.Core.Common.ReferenceFrames.ReferenceFrame).Name,
                "Construction Geometry"
              };

            // A Meshing task with a Meshing anchor gets only selection sets. Reference frames and
            // construction geometry are not listed.
            case "Meshing":
              UserObject anchorUserobject = TaskQueryLogic.GetAnchorObject(task).Bind<UserObject>();
              if (anchorUserobject != null)
              {
                if (anchorUserobject is Meshing)
                {
                  return new List<string> { typeof(Melmedex.Study.Core.Common.Referencing.SelectionSet).Name };
                }
              }
              break;

            case "Results Evaluation":
              return new List<string>
              {
                typeof(Melmedex.Study.Core.Common.Referencing.SelectionSet).Name,
                typeof(Melmedex.Study.Core.Common.ReferenceFrames.ReferenceFrame).Name,
                "Construction Geometry"
              };

            case "Configuration":
              return new List<string>
              {
                typeof(Melmedex.Study.Core.Common.Referencing.SelectionSet).Name,
                typeof(Melmedex.Study.Core.Common.ReferenceFrames.ReferenceFrame).Name,
                "Construction Geometry"
              };
          }
        }
      }

      // A fresh empty list is returned rather than a shared instance, so callers may modify the
      // result.
      var emptyRetVal = new List<string>();
      return emptyRetVal;
    }
  }
}
