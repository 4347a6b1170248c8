/*
 * Checks the creatable items query through its contract on a freshly built example study: how
 * categories and items are ordered with and without tasks in context, how filtering to the scene
 * selection in GraphicsInterface.CurrentSelection empties results, how the creation menu picks
 * parents, and which tasks get display orders at all. xUnit makes a new instance of the class for
 * each test, so study changes made by one test do not reach the next. The scene selection is
 * static, so these tests rely on the assembly-wide switch that turns off parallel runs, declared
 * in JobTests.cs.
 */
using System.Collections.Generic;
using System.Linq;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.GraphicsInterface;
using Melmedex.Study.Core.Common.State;
using Melmedex.Study.Core.Objects;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Queries.CreateableItems;
using Melmedex.Study.Queries.Example;
using Melmedex.Study.Services.Controls.Meshing;
using Melmedex.Study.Tasks;
using Xunit;

namespace Melmedex.Study.Queries.Tests
{
    /// <summary>
    /// The rules that creatable items, their order and the creation menu rest on.
    /// </summary>
    public class CreatableItemsRuleTests
    {
        /// <summary>
        /// Built per test, so tasks added here or a meshing technology set here stay within that
        /// test.
        /// </summary>
        private readonly ExampleStudy _study = ExampleStudy.Build();
        private readonly ICreateableItemsQuery _creatable = new CreatableItemsUnWrapper();

        [Fact]
        public void WithNoTaskInContextItemsAreOrderedByDisplayText()
        {
            // An object added straight to the project, owned by no task, so no task is in context
            // for the queries below.
            AimObjectDTO loose = ExampleStudy.ToDto(_study.Project.Add(new UserObject(), "Loose"));

            // The same single item goes to both the ordered info and the menu, so the two results
            // can be compared.
            var ordered = _creatable.GetOrderedCreatableItemsInfo(new[] { loose });
            List<ApplicationMenuEntryDTO> menu = _creatable.GetOrderedCreatableItemsWithDisplayTextFilteredForEngineeringDatumWithSelectionInfo(new[] { loose });

            // With no task to rank by, the category keys come out alphabetical; compare the
            // task-ranked order in OrderedCreatableItemsRankedByTasksInContext.
            Assert.Equal(new[] { "Construction Geometry", "Expressions", "Physics Modeling", "Physics Options", "Reference Frames", "Selection Sets" }, ordered.Keys);
            // Items within a category are also alphabetical by display text here, with no
            // preferred type moved to the front.
            Assert.Equal(new[] { "Material Assignment", "Physics Region", "Solid Region" }, ordered["Physics Modeling"].Select(entry => entry.CreationInfo.DisplayText));
            // A material assignment whose parent lies in no task has nothing to copy from.
            ApplicationMenuEntryDTO material = menu.Single(category => category.Name == "Physics Modeling").Children[0];
            // The entry's Name is the type string, not the display text "Material Assignment".
            Assert.Equal(("MaterialAssignment", true), (material.Name, material.UseSubmenuFeatureSet));
            Assert.Empty(material.TypeSupportsCopyFrom);
        }

        [Fact]
        public void SelectionFilteringWithNothingSelectedGivesNoResults()
        {
            AimObjectDTO region = ExampleStudy.ToDto(_study.Region);
            // A null selection counts as nothing selected, so each of the four queries below
            // returns empty when filtering to the selection.
            GraphicsInterface.CurrentSelection = null;

            Assert.Empty(_creatable.GetCreatableItemsFilteredForEngineeringDatum(region, filterToCurrentSelection: true));
            Assert.Empty(_creatable.GetUniqueCreatableItems(region, filterToCurrentSelection: true));
            Assert.Empty(_creatable.GetUniqueCreatableTypes(new[] { region }, filterToCurrentSelection: true));
            Assert.Empty(_creatable.GetOrderedCreatableItemsInfo(new[] { region }, filterToCurrentSelection: true));

            // A selection outside the region leaves it nothing to own.
            GraphicsInterface.CurrentSelection = new LocationSet("Face 3");
            // "Face 3" is not held by the region's Location, so the region gets nothing.
            Assert.Empty(_creatable.GetCreatableItemsFilteredForEngineeringDatum(region, filterToCurrentSelection: true));
            // The same selection still leaves items for the physics solution, so the result
            // depends on the item as well as on the selection.
            Assert.NotEmpty(_creatable.GetCreatableItemsFilteredForEngineeringDatum(ExampleStudy.ToDto(_study.PhysicsSolution), filterToCurrentSelection: true));
        }

        [Fact]
        public void MenuWithoutTaskTakesFirstApplicableParentOrAllItems()
        {
            // The order of these items matters: the fallback below returns them in this order.
            var items = new[]
            {
                ExampleStudy.ToDto(_study.PhysicsSolution),
                ExampleStudy.ToDto(_study.OtherPhysics.Anchor.Bind<UserObject>()),
                ExampleStudy.ToDto(_study.Region)
            };

            List<ApplicationMenuEntryDTO> menu = _creatable.GetOrderedCreatableItemsWithDisplayTextFilteredForEngineeringDatumWithSelectionInfo(items);

            ApplicationMenuEntryDTO physicsRegion = menu.Single(category => category.Name == "Physics Modeling").Children[0];
            // Both physics anchors are given, yet only the first one is taken as the parent.
            Assert.Equal(new[] { "Physics Anchor" }, JobTests.Names(physicsRegion.MostApplicableParents));
            // A type with no applicable parent takes every item; the selection side has no such fallback.
            ApplicationMenuEntryDTO expression = menu.Single(category => category.Name == "Expressions").Children[0];
            Assert.Equal(new[] { "Physics Anchor", "Other Physics Anchor", "Fluid Region" }, JobTests.Names(expression.MostApplicableParents));
            Assert.Empty(expression.MostApplicableParentsForSelection);
        }

        [Fact]
        public void MeshingOrderFollowsTechnologyAndNeedsMeshingAnchor()
        {
            // Switched to standard, the meshing display order shrinks to Mesh Controls, against
            // three entries in DisplayOrdersOfTask.
            _study.Meshing.Anchor.Bind<Meshing>().MeshingTechnologyType = MeshingTechnology.standard;
            // A task of the meshing type but anchored on a plain UserObject instead of a Meshing
            // object; both of its orders come out empty.
            Task plainMeshing = _study.AddTask("Meshing", "Plain Meshing", new UserObject());

            Assert.Equal(new[] { "Mesh Controls" }, _creatable.GetContainedObjectDisplayOrderForCategoryAndTypes(ExampleStudy.ToTaskDto(_study.Meshing)));
            Assert.Equal(new[] { "SelectionSet" }, _creatable.GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(ExampleStudy.ToTaskDto(_study.Meshing)));
            Assert.Empty(_creatable.GetContainedObjectDisplayOrderForCategoryAndTypes(ExampleStudy.ToTaskDto(plainMeshing)));
            Assert.Empty(_creatable.GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(ExampleStudy.ToTaskDto(plainMeshing)));
        }

        [Fact]
        public void DisplayOrderOnlyForListedPlainTasks()
        {
            // A plain task of the "Solve Physics" type, which gets a display order, unlike the
            // physics group.
            Task solve = _study.AddTask("Solve Physics", "Solve", new UserObject());

            // A task group gets no display order even though its tasks do.
            Assert.Empty(_creatable.GetOrderedCategoriesAndTypesToDisplay(ExampleStudy.ToDto(_study.PhysicsGroup)));
            Assert.Equal(new[] { "Solver Options", "Monitors" }, _creatable.GetOrderedCategoriesAndTypesToDisplay(ExampleStudy.ToDto(solve)));
            // The solve task has a display order but no auxiliary definitions order.
            Assert.Empty(_creatable.GetContainedAuxiliaryDefinitionsDisplayOrderForCategoryAndTypes(ExampleStudy.ToTaskDto(solve)));
        }
    }
}
