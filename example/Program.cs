/*
 * Runs every query contract of the library once against the study from ExampleStudy and prints
 * each answer to the console. ExampleStudy.Build runs first, because the queries read the data
 * context, task types, creation rules, categories, selection and help replacements that it
 * installs. Objects are then turned into transfer objects, and each numbered section calls one or
 * more contract members with them. The private helpers print transfer objects by decoding their
 * Base64 ids with FromBase64String, so the output shows readable identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Tasks;
using Melmedex.Study.Common.ExtensionMethod;
using Melmedex.Study.Core.Objects;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Queries.Contracts.Tasks;
using Melmedex.Study.Queries.Core;
using Melmedex.Study.Queries.CreateableItems;
using Melmedex.Study.Queries.TaskApi;

namespace Melmedex.Study.Queries.Example
{
    /// <summary>
    /// Fills a small study, then asks every query of the library through its contract and prints
    /// the answers, with ids decoded to their identifiers.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the example.
        /// </summary>
        public static void Main()
        {
            // This must come before any query, since each query depends on state that Build
            // installs globally.
            ExampleStudy study = ExampleStudy.Build();
            IChartProviderQueries charts = new ChartProviderQueries();
            IExpressionQueries expressions = new ExpressionQueries();
            IPrepareFieldLevelHelpQuery fieldHelp = new FieldLevelHelpPreparationQuery();
            // The next-steps query is given its helper from outside; the other queries are built
            // with no arguments.
            IGetNextStepsQuery nextSteps = new GetNextStepsQuery(new GetNextStepsQueryHelper());
            ITableProviderQueries tables = new TableProviderQueries();
            ITaskBasedQueries tasks = new TaskBasedQueries();
            ICreateableItemsQuery creatable = new CreatableItemsUnWrapper();

            AimObjectDTO pressureTable = ExampleStudy.ToDto(study.PressureTable);
            AimObjectDTO physicsSolution = ExampleStudy.ToDto(study.PhysicsSolution);
            AimObjectDTO region = ExampleStudy.ToDto(study.Region);
            TaskDTO physics = ExampleStudy.ToTaskDto(study.Physics);
            TaskDTO meshing = ExampleStudy.ToTaskDto(study.Meshing);
            // The group is wrapped in a one-element collection because the display-object queries
            // take a collection. Later sections reach the group through group[0].
            var group = new AimObjectCollectionDTO { ExampleStudy.ToDto(study.PhysicsGroup) };

            Console.WriteLine("1. Charts");
            // The member path "Table" is a property name. ChartInformationQueryHelper splits paths
            // on dots and reads each property by reflection.
            Console.WriteLine($"   Pressure Table.Table chartable: {charts.IsChartable(pressureTable, "Table")}");
            // ChartInformationQueryHelper takes the first column as x and each other column as a
            // series. For Pressure Data that gives x Time [0, 1], Pressure [101.3, 104.8] and
            // Velocity [0, 2.5].
            AimChartDTO chart = charts.GetChart(pressureTable, "Table");
            Console.WriteLine($"   chart: x {chart.XAxis} [{string.Join(", ", chart.XValues)}]; " +
                string.Join("; ", chart.Series.Select(series => $"{series.Key} [{string.Join(", ", series.Value)}]")));
            Console.WriteLine($"   chartable results: {Names(charts.GetAllChartableResults())}");

            Console.WriteLine("2. Expression options of Pressure Contour");
            foreach (ExpressionOptionsDTO option in expressions.GetPostExpressionOptions(ExampleStudy.ToDto(study.Contour)))
            {
                Console.WriteLine($"   {option.AELVariableName} ({option.UserReadableName}, {option.CategoryStructure}): " +
                    $"available {option.IsAvailable}, common {option.CommonlyUsed}, deprecated {option.IsDeprecated}");
            }

            Console.WriteLine("3. Field help names");
            // With the registered replacements this prints "Physics Region.Inlet.Velocity;
            // Material.Density".
            Console.WriteLine($"   {string.Join("; ", fieldHelp.GeneralizeFieldNames(new[] { "Fluid Region.Inlet.Velocity", "Water.Density" }))}");

            Console.WriteLine("4. Next steps after Meshing");
            // GetAggregateTask takes the Base64 id string, and the next-steps query takes the
            // aggregate it returns, not the TaskDTO.
            AggregateTaskDTO meshingAggregate = tasks.GetAggregateTask(meshing.Id);
            Console.WriteLine($"   {string.Join("; ", nextSteps.GetNextStepsForTask(meshingAggregate).Select(step => $"{step.Key} = {step.Value}"))}");

            Console.WriteLine("5. Tables");
            // The table is fetched twice, once from the table object itself and once from the
            // table result that holds it; the contract accepts both kinds of object.
            PrintTable(tables.GetTable(ExampleStudy.ToDto(study.PressureData)));
            PrintTable(tables.GetTable(pressureTable));

            Console.WriteLine("6. Task group tree of Physics Group");
            // Both calls take the whole group, which covers Physics and OtherPhysics. In the study
            // only Physics has an independent-until-referenced entry, Inlet Faces.
            PrintDisplayObjects("simulation settings", tasks.GetSimulationSettingsForTaskAsDisplayObject(group));
            PrintDisplayObjects("independent until referenced", tasks.GetIndependentUntilReferencedForTaskAsDisplayObject(group));

            Console.WriteLine("7. Task facts");
            Console.WriteLine($"   anchor of Physics: {Name(tasks.GetAnchorObjectForTask(tasks.GetAggregateTask(physics.Id)))}");
            Console.WriteLine($"   menu name of Meshing: {tasks.GetMenuDisplayNameForTask(meshing)}; type of Physics: {tasks.GetTaskIdentifier(physics)}");
            // The same Physics transfer object is checked both ways, and the group is checked as a
            // task group, contrasting a plain task with a group.
            Console.WriteLine($"   Physics is task: {tasks.IsTaskReference(ExampleStudy.ToDto(study.Physics))}, is task group: {tasks.IsTaskGroupReference(ExampleStudy.ToDto(study.Physics))}; " +
                $"Physics Group is task group: {tasks.IsTaskGroupReference(group[0])}");
            Console.WriteLine($"   Fluid Region is PhysicsRegion: {tasks.IsObjectOfType(region, "PhysicsRegion")}, in PhysicsDataObject: {tasks.IsObjectInCategory(region, "PhysicsDataObject")}");
            // A TaskDTO is built from the group's id, so the tasks-to-display query is asked about
            // a group through the task contract.
            Console.WriteLine($"   tasks to display for Physics Group: {Names(tasks.GetTasksToDisplayForTask(new TaskDTO { Id = group[0].Id }))}");

            Console.WriteLine("8. Aggregate task of Physics Group");
            // Each id in the aggregate is decoded the same way Name decodes an object id.
            Console.WriteLine($"   {string.Join(", ", tasks.GetAggregateTask(group[0].Id).Ids.Select(id => id.FromBase64String()))}");

            Console.WriteLine("9. Task tree labels");
            // The label helper is static and is given the task queries to work with.
            Console.WriteLine($"   Physics: {AimTaskTreeModelQueries.GetDisplayLabelForTaskInTaskGroupTree(physics, tasks)}; " +
                $"Meshing: {AimTaskTreeModelQueries.GetDisplayLabelForTaskInTaskGroupTree(meshing, tasks)}");

            Console.WriteLine("10. Creatable items");
            // The physics anchor is a UserObject, so the UserObject rules apply. Plane is left out
            // because its type is in the engineering datum category.
            PrintCreationInfos("Physics Anchor", creatable.GetCreatableItemsFilteredForEngineeringDatum(physicsSolution));
            // The selection is Face 1, which lies within the region's Face 1 and Face 2.
            PrintCreationInfos("Fluid Region, in the selection", creatable.GetCreatableItemsFilteredForEngineeringDatum(region, filterToCurrentSelection: true));

            Console.WriteLine("11. Unique creatable types and items");
            // The physics anchor and the region have different creation rules, and each type is
            // printed once across both objects.
            Console.WriteLine($"   types of Physics Anchor and Fluid Region, once each: {string.Join(", ", creatable.GetUniqueCreatableTypes(new[] { physicsSolution, region }))}");
            PrintCreationInfos("unique items of Physics Anchor", creatable.GetUniqueCreatableItems(physicsSolution));

            Console.WriteLine("12. Ordered creatable items of Meshing Anchor and Physics Anchor");
            // The Meshing anchor is bound from the task's reference, because the study keeps no
            // handle to it, and is then converted like any other object.
            foreach (var category in creatable.GetOrderedCreatableItemsInfo(new[] { ExampleStudy.ToDto(study.Meshing.Anchor.Bind<UserObject>()), physicsSolution }))
            {
                Console.WriteLine($"   {category.Key}: {string.Join(", ", category.Value.Select(entry => entry.CreationInfo.DisplayText))}");
            }

            Console.WriteLine("13. Creation menu of Physics, Physics Anchor and Fluid Region");
            // The task itself is passed alongside the anchor and the region, so the menu covers a
            // task as well as plain objects.
            var menu = creatable.GetOrderedCreatableItemsWithDisplayTextFilteredForEngineeringDatumWithSelectionInfo(
                new[] { ExampleStudy.ToDto(study.Physics), physicsSolution, region });
            foreach (ApplicationMenuEntryDTO category in menu)
            {
                Console.WriteLine($"   {category.DisplayText}");
                foreach (ApplicationMenuEntryDTO entry in category.Children)
                {
                    // The copy-from part is printed only when the entry lists at least one type.
                    string copyFrom = entry.TypeSupportsCopyFrom.Any() ? $", copy from {Names(entry.TypeSupportsCopyFrom)}" : "";
                    Console.WriteLine($"     [{entry.Index}] {entry.DisplayText}: parents {Names(entry.MostApplicableParents)}, " +
                        $"for selection {Names(entry.MostApplicableParentsForSelection)}{copyFrom}");
                }
            }

            Console.WriteLine("14. Display orders");
            Console.WriteLine($"   in Physics: {string.Join(", ", creatable.GetOrderedCategoriesAndTypesToDisplay(ExampleStudy.ToDto(study.Physics)))}");
            Console.WriteLine($"   in Meshing: {string.Join(", ", creatable.GetContainedObjectDisplayOrderForCategoryAndTypes(meshing))}");
            Console.WriteLine($"   auxiliary definitions of Physics: {string.Join(", ", creatable.GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(physics))}");
        }

        private static string Name(AimObjectDTO aimObject)
        {
            // The id is decoded as Base64 text, so Name works only for ids made that way, which
            // holds for those produced by ExampleStudy.ToDto.
            return aimObject.Id.FromBase64String();
        }

        private static string Names(IEnumerable<AimObjectDTO> aimObjects)
        {
            // The brackets keep an empty collection visible in the output as "[]".
            return "[" + string.Join(", ", aimObjects.Select(Name)) + "]";
        }

        private static void PrintTable(AimTableDTO table)
        {
            // Columns are separated by " | " and rows by "; ", so the two rows of Pressure Data
            // print as "0 | 101.3 | 0; 1 | 104.8 | 2.5".
            Console.WriteLine($"   {table.DataId.FromBase64String()}: {string.Join(" | ", table.ColumnNames)}; " +
                string.Join("; ", table.Rows.Select(row => string.Join(" | ", row))));
        }

        private static void PrintDisplayObjects(string title, IEnumerable<TaskDisplayObjectDTO> displayObjects)
        {
            Console.WriteLine($"   {title}: " + string.Join(", ", displayObjects.Select(item =>
                $"{item.Id.FromBase64String()} ({item.Type}, category '{item.TypeCategory}', creatable types {item.ProvidesCreatableTypes})")));
        }

        private static void PrintCreationInfos(string title, IDictionary<string, List<CreationInfoDTO>> creatableItems)
        {
            Console.WriteLine($"   {title}:");
            foreach (var category in creatableItems)
            {
                // Each category prints on one line, with every item followed by the parents it can
                // be created under.
                Console.WriteLine($"     {category.Key}: " + string.Join(", ", category.Value.Select(info =>
                    $"{info.DisplayText} ({info.TypeString}) under {Names(info.ApplicableParents)}")));
            }
        }
    }
}
