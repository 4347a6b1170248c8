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
using Melmedex.Study.Queries.Example;
using Melmedex.Study.Queries.TaskApi;
using Melmedex.Study.Tasks;
using Xunit;

// The platform stand-in holds one open project and one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melmedex.Study.Queries.Tests
{
    /// <summary>
    /// One test per job, through the contracts, on the example's study.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// A new study and new query objects for each test, so changes made in one test stay in
        /// that test.
        /// </summary>
        private readonly ExampleStudy _study = ExampleStudy.Build();
        private readonly ITaskBasedQueries _tasks = new TaskBasedQueries();
        private readonly ICreateableItemsQuery _creatable = new CreatableItemsUnWrapper();

        /// <summary>
        /// Decodes each DTO id from base64 into the object's name, keeping the input order; it is
        /// internal static so CreatableItemsRuleTests can reuse it.
        /// </summary>
        internal static string[] Names(IEnumerable<AimObjectDTO> aimObjects)
        {
            return aimObjects.Select(aimObject => aimObject.Id.FromBase64String()).ToArray();
        }

        [Fact]
        public void ChartsOfTableResult()
        {
            // Each call asks for the chart kind "Table" on the same table result.
            IChartProviderQueries charts = new ChartProviderQueries();
            AimObjectDTO result = ExampleStudy.ToDto(_study.PressureTable);

            Assert.True(charts.IsChartable(result, "Table"));
            AimChartDTO chart = charts.GetChart(result, "Table");
            // The first table column, Time, becomes the X axis, and the other columns become named
            // series; the values 0.0 and 1.0 are the Time column of the two rows.
            Assert.Equal("Time", chart.XAxis);
            Assert.Equal(new[] { 0.0, 1.0 }, chart.XValues);
            Assert.Equal(new[] { "Pressure", "Velocity" }, chart.Series.Keys);
            // Pressure 104.8 at time 1.0 matches row 1 of the same data in
            // TablesOfTableValuedObjectAndTableResult: 1.0, 104.8, 2.5.
            Assert.Equal(new[] { 101.3, 104.8 }, chart.Series["Pressure"]);
            // Pressure Table is the only chartable result the example holds.
            Assert.Equal(new[] { "Pressure Table" }, Names(charts.GetAllChartableResults()));
        }

        [Fact]
        public void ExpressionOptionsOfContour()
        {
            IExpressionQueries expressions = new ExpressionQueries();

            // Options come back in the order the contour lists them, one DTO per
            // ExpressionOptionsData.
            List<ExpressionOptionsDTO> options = expressions.GetPostExpressionOptions(ExampleStudy.ToDto(_study.Contour)).ToList();

            Assert.Equal(new[] { "Pressure", "WallShear" }, options.Select(option => option.AELVariableName));
            Assert.True(options[0].CommonlyUsed && options[0].IsAvailable && !options[0].IsDeprecated);
            ExpressionOptionsDTO wallShear = options[1];
            // The second option carries every flag opposite to the first: not commonly used, not
            // available, and deprecated.
            Assert.Equal(("Fluid Flow/Wall", "Wall Shear Stress", false, false, true),
                (wallShear.CategoryStructure, wallShear.UserReadableName, wallShear.CommonlyUsed, wallShear.IsAvailable, wallShear.IsDeprecated));
        }

        [Fact]
        public void FieldNamesGeneralized()
        {
            IPrepareFieldLevelHelpQuery fieldHelp = new FieldLevelHelpPreparationQuery();

            // "Fluid Region" and "Water" become "Physics Region" and "Material", and "Density"
            // stays; the single-segment "Outlet" passes through unchanged.
            Assert.Equal(new[] { "Physics Region.Material.Density", "Outlet" },
                fieldHelp.GeneralizeFieldNames(new[] { "Fluid Region.Water.Density", "Outlet" }));
        }

        [Fact]
        public void NextStepsAfterTask()
        {
            // The query gets its helper through the constructor.
            IGetNextStepsQuery nextSteps = new GetNextStepsQuery(new GetNextStepsQueryHelper());

            // The Physics task's DTO id is first turned into an aggregate task, which the query
            // reads.
            var steps = nextSteps.GetNextStepsForTask(_tasks.GetAggregateTask(ExampleStudy.ToDto(_study.Physics).Id));

            // Keys are the task types that may follow Physics, values their menu display names,
            // following the pattern of "Physics Definition" and "Define Physics" in TaskFacts.
            Assert.Equal(new Dictionary<string, string> { { "Solve Physics", "Solve" }, { "Results Evaluation", "Evaluate Results" } }, steps);
        }

        [Fact]
        public void TablesOfTableValuedObjectAndTableResult()
        {
            ITableProviderQueries tables = new TableProviderQueries();
            AimObjectDTO data = ExampleStudy.ToDto(_study.PressureData);

            // A table-valued data object and a table result are read through the same GetTable
            // call.
            AimTableDTO table = tables.GetTable(data);
            AimTableDTO resultTable = tables.GetTable(ExampleStudy.ToDto(_study.PressureTable));

            // The table's DataId is the id of the object asked for.
            Assert.Equal(data.Id, table.DataId);
            Assert.Equal(new[] { "Time", "Pressure", "Velocity" }, table.ColumnNames);
            Assert.Equal(new[] { 1.0, 104.8, 2.5 }, table.Rows[1]);
            // For the result, DataId names the result itself, while its rows equal those of the
            // pressure data.
            Assert.Equal("Pressure Table", resultTable.DataId.FromBase64String());
            Assert.Equal(table.Rows, resultTable.Rows);
        }

        [Fact]
        public void TaskGroupTreeOfGroup()
        {
            // A collection holding only the group; the queries reach its tasks through it.
            var group = new AimObjectCollectionDTO { ExampleStudy.ToDto(_study.PhysicsGroup) };

            List<TaskDisplayObjectDTO> settings = _tasks.GetSimulationSettingsForTaskAsDisplayObject(group).ToList();
            TaskDisplayObjectDTO independent = _tasks.GetIndependentUntilReferencedForTaskAsDisplayObject(group).Single();

            // Settings of both tasks in the group, Physics first, in the order the aggregate lists
            // its tasks.
            Assert.Equal(new[] { "Physics Options", "Other Physics Options" }, settings.Select(setting => setting.Id.FromBase64String()));
            // Both Type and TypeCategory read "PhysicsOptions", and none of these settings
            // provides creatable types.
            Assert.All(settings, setting => Assert.Equal(("PhysicsOptions", "PhysicsOptions", false), (setting.Type, setting.TypeCategory, setting.ProvidesCreatableTypes)));
            // The one independent object is a selection set whose TypeCategory is empty, unlike
            // the physics options.
            Assert.Equal(("Inlet Faces", "SelectionSet", ""), (independent.Id.FromBase64String(), independent.Type, independent.TypeCategory));
        }

        [Fact]
        public void TaskFacts()
        {
            TaskDTO physics = ExampleStudy.ToTaskDto(_study.Physics);
            AimObjectDTO physicsObject = ExampleStudy.ToDto(_study.Physics);
            AimObjectDTO groupObject = ExampleStudy.ToDto(_study.PhysicsGroup);
            AimObjectDTO region = ExampleStudy.ToDto(_study.Region);

            // The aggregate built from the task's id gives back the task's anchor, Physics Anchor.
            Assert.Equal(new[] { "Physics Anchor" }, Names(new[] { _tasks.GetAnchorObjectForTask(_tasks.GetAggregateTask(physics.Id)) }));
            // The menu display name and the task identifier differ: "Define Physics" and "Physics
            // Definition".
            Assert.Equal("Define Physics", _tasks.GetMenuDisplayNameForTask(physics));
            Assert.Equal("Physics Definition", _tasks.GetTaskIdentifier(physics));
            // A plain task and a task group each answer true to exactly one of the two reference
            // checks.
            Assert.True(_tasks.IsTaskReference(physicsObject) && !_tasks.IsTaskGroupReference(physicsObject));
            Assert.True(_tasks.IsTaskGroupReference(groupObject) && !_tasks.IsTaskReference(groupObject));
            // Type and category are checked separately: the region is of type PhysicsRegion in the
            // PhysicsDataObject category.
            Assert.True(_tasks.IsObjectOfType(region, "PhysicsRegion") && !_tasks.IsObjectOfType(region, "MaterialAssignment"));
            Assert.True(_tasks.IsObjectInCategory(region, "PhysicsDataObject") && !_tasks.IsObjectInCategory(region, "PhysicsOptions"));
            // A TaskDTO holding only the group's id lists the group's tasks, while a plain task
            // lists none.
            Assert.Equal(new[] { "Physics", "Other Physics" }, Names(_tasks.GetTasksToDisplayForTask(new TaskDTO { Id = groupObject.Id })));
            Assert.Empty(_tasks.GetTasksToDisplayForTask(physics));
        }

        [Fact]
        public void AggregateTaskOfGroup()
        {
            // The group comes first, then its tasks in order, as AggregateTask builds its list.
            List<string> ids = _tasks.GetAggregateTask(ExampleStudy.ToDto(_study.PhysicsGroup).Id).Ids;

            Assert.Equal(new[] { "Physics Group", "Physics", "Other Physics" }, ids.Select(id => id.FromBase64String()));
        }

        [Fact]
        public void TaskTreeLabels()
        {
            // Physics is labelled by its identifier, while Meshing gets "Mesh".
            Assert.Equal("Physics Definition", AimTaskTreeModelQueries.GetDisplayLabelForTaskInTaskGroupTree(ExampleStudy.ToTaskDto(_study.Physics), _tasks));
            Assert.Equal("Mesh", AimTaskTreeModelQueries.GetDisplayLabelForTaskInTaskGroupTree(ExampleStudy.ToTaskDto(_study.Meshing), _tasks));
        }

        [Fact]
        public void CreatableItemsWithoutEngineeringDatum()
        {
            // Without selection filtering for the solution, and with it for the region.
            var items = _creatable.GetCreatableItemsFilteredForEngineeringDatum(ExampleStudy.ToDto(_study.PhysicsSolution));
            var inSelection = _creatable.GetCreatableItemsFilteredForEngineeringDatum(ExampleStudy.ToDto(_study.Region), filterToCurrentSelection: true);

            // Construction Geometry holds only the datum type Plane, so it is dropped.
            Assert.Equal(new[] { "Physics Modeling", "Physics Options", "Selection Sets", "Reference Frames", "Expressions" }, items.Keys);
            // Physics Anchor is the only applicable parent of the first Physics Modeling item.
            Assert.Equal(new[] { "Physics Anchor" }, Names(items["Physics Modeling"][0].ApplicableParents));
            // For the region under the selection, the fluid flow conditions are Wall then Inlet,
            // both with Fluid Region as parent.
            Assert.Equal(new[] { "Wall", "Inlet" }, inSelection["Fluid Flow Conditions"].Select(info => info.TypeString));
            Assert.Equal(new[] { "Fluid Region" }, Names(inSelection["Fluid Flow Conditions"][0].ApplicableParents));
        }

        [Fact]
        public void UniqueCreatableTypesAndItems()
        {
            List<string> types = _creatable.GetUniqueCreatableTypes(new[] { ExampleStudy.ToDto(_study.Region) });
            var items = _creatable.GetUniqueCreatableItems(ExampleStudy.ToDto(_study.PhysicsSolution));

            // Wall is offered under two categories and listed once.
            Assert.Equal(new[] { "NamedExpression", "Wall", "Inlet" }, types);
            // Unique items keep the order they are offered in, with no alphabetical or
            // preferred-type sort; compare the ordered results.
            Assert.Equal(new[] { "Physics Region", "Solid Region", "Material Assignment" }, items["Physics Modeling"].Select(info => info.DisplayText));
            // Without the datum filter, Construction Geometry stays with its only type, Plane.
            Assert.Equal(new[] { "Plane" }, items["Construction Geometry"].Select(info => info.TypeString));
        }

        [Fact]
        public void OrderedCreatableItemsRankedByTasksInContext()
        {
            // The meshing anchor brings the meshing task into context, next to the physics
            // solution.
            var meshAnchor = ExampleStudy.ToDto(_study.Meshing.Anchor.Bind<UserObject>());

            var ordered = _creatable.GetOrderedCreatableItemsInfo(new[] { meshAnchor, ExampleStudy.ToDto(_study.PhysicsSolution) });

            // Inputs of each task in task order, auxiliary definitions, outputs, then the rest alphabetically.
            Assert.Equal(new[] { "Mesh Controls", "Physics Modeling", "Physics Options", "Selection Sets", "Reference Frames", "Construction Geometry", "Metrics", "Annotations", "Expressions" },
                ordered.Keys);
            // One leading item per preferred type, then the rest by display text.
            Assert.Equal(new[] { "Physics Region", "Material Assignment", "Solid Region" }, ordered["Physics Modeling"].Select(entry => entry.CreationInfo.DisplayText));
        }

        [Fact]
        public void CreationMenuWithSelectionInfo()
        {
            // The physics task, its solution and the fluid region together make up the context of
            // the menu.
            var items = new[] { ExampleStudy.ToDto(_study.Physics), ExampleStudy.ToDto(_study.PhysicsSolution), ExampleStudy.ToDto(_study.Region) };

            List<ApplicationMenuEntryDTO> menu = _creatable.GetOrderedCreatableItemsWithDisplayTextFilteredForEngineeringDatumWithSelectionInfo(items);

            // The categories are listed by display text in menu order.
            Assert.Equal(new[] { "Physics Modeling", "Physics Options", "Fluid Flow Conditions", "Solid Thermal Conditions", "Selection Sets", "Reference Frames", "Expressions" },
                menu.Select(category => category.DisplayText));
            // Material Assignment is the second child of Physics Modeling.
            ApplicationMenuEntryDTO material = menu[0].Children[1];
            Assert.Equal(("MaterialAssignment", true), (material.Name, material.UseSubmenuFeatureSet));
            Assert.Equal(new[] { "Physics Anchor" }, Names(material.MostApplicableParents));
            Assert.Equal(new[] { "Physics Anchor" }, Names(material.MostApplicableParentsForSelection));
            // Air is offered as a source to copy the material assignment from.
            Assert.Equal(new[] { "Air" }, Names(material.TypeSupportsCopyFrom));
            ApplicationMenuEntryDTO wall = menu[2].Children[1];
            // Wall is offered in two categories; Index numbers those offers in menu order, "0"
            // here and "1" under Solid Thermal Conditions.
            Assert.Equal(("Wall", "0"), (wall.Name, wall.Index));
            Assert.Equal(new[] { "Fluid Region" }, Names(wall.MostApplicableParents));
            Assert.Equal(new[] { "Fluid Region" }, Names(wall.MostApplicableParentsForSelection));
            Assert.Equal(("Wall", "1"), (menu[3].Children[0].Name, menu[3].Children[0].Index));

            // A later physics setup anchored on no user object offers nothing to copy from and breaks no menu.
            _study.Meshing.Precedes(_study.Project.Add(new Task("Physics Definition") { Anchor = _study.PressureData.GetDataReference() }, "Table Physics"));
            // The menu is rebuilt after Meshing gains a later Physics Definition task named "Table
            // Physics".
            menu = _creatable.GetOrderedCreatableItemsWithDisplayTextFilteredForEngineeringDatumWithSelectionInfo(items);
            // The copy-from sources stay just Air.
            Assert.Equal(new[] { "Air" }, Names(menu[0].Children[1].TypeSupportsCopyFrom));
        }

        [Fact]
        public void DisplayOrdersOfTask()
        {
            // Only the first three entries of the physics display order are checked.
            Assert.Equal(new[] { "PhysicsRegion", "MaterialAssignment", "Physics Options" },
                _creatable.GetOrderedCategoriesAndTypesToDisplay(ExampleStudy.ToDto(_study.Physics)).Take(3));
            // With the meshing technology the example sets, there are three entries, against only
            // Mesh Controls for standard in the rule tests.
            Assert.Equal(new[] { "Incremental Mesh", "Mesh Controls", "Size Controls" },
                _creatable.GetContainedObjectDisplayOrderForCategoryAndTypes(ExampleStudy.ToTaskDto(_study.Meshing)));
            // The auxiliary definitions order of Physics, with selection sets first.
            Assert.Equal(new[] { "SelectionSet", "ReferenceFrame", "Construction Geometry" },
                _creatable.GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(ExampleStudy.ToTaskDto(_study.Physics)));
        }
    }
}
