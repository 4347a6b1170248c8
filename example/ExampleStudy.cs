/*
 * Builds a small study in the platform's project and makes it the global data context so that the
 * queries in Program have something to answer from. Build creates the study, installs a
 * DataContext over its Project, and only then calls Fill. Fill registers task types, adds five
 * tasks with their anchors and links them in order, and adds physics objects, a table, a table
 * result and a contour result under the anchors. It then registers the creation rules, type
 * categories, current graphics selection and field help replacements that the creatable-item,
 * category and help queries look up. The properties keep typed handles to the objects that Program
 * turns into transfer objects.
 */
using Melmedex.Core.Commands;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataModel.ProjectSystem;
using Melmedex.Core.Expressions;
using Melmedex.Study.Addin.Core;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Extensions;
using Melmedex.Study.Addin.DataTransferObject.Tasks;
using Melmedex.Study.Addin.GraphicsInterface;
using Melmedex.Study.Core;
using Melmedex.Study.Core.Common;
using Melmedex.Study.Core.Common.Post;
using Melmedex.Study.Core.Common.Referencing;
using Melmedex.Study.Core.Common.State;
using Melmedex.Study.Core.Objects;
using Melmedex.Study.IoC;
using Melmedex.Study.Queries.Core.Help;
using Melmedex.Study.Services.Controls.Meshing;
using Melmedex.Study.Tasks;
using Melmedex.Study.Tasks.Groups;

namespace Melmedex.Study.Queries.Example
{
    /// <summary>
    /// The caller's part: a small study filled into the platform, with its creation rules, type
    /// categories, task types, scene selection and field help replacements.
    /// </summary>
    public class ExampleStudy
    {
        /// <summary>The open project.</summary>
        public Project Project { get; } = new Project();

        /// <summary>The tasks of the flow: import, meshing, two physics setups, results.</summary>
        public Task Import { get; private set; }

        /// <summary>The meshing task, anchored on an inflation-centric mesh.</summary>
        public Task Meshing { get; private set; }

        /// <summary>The first physics setup.</summary>
        public Task Physics { get; private set; }

        /// <summary>The second physics setup, after the same mesh.</summary>
        public Task OtherPhysics { get; private set; }

        /// <summary>The results task, after the first physics setup.</summary>
        public Task Results { get; private set; }

        /// <summary>The group of both physics setups.</summary>
        public TaskGroup PhysicsGroup { get; private set; }

        /// <summary>The anchor of the first physics setup.</summary>
        public UserObject PhysicsSolution { get; private set; }

        /// <summary>The physics region of the first physics setup.</summary>
        public PhysicsRegion Region { get; private set; }

        /// <summary>A table result with its table.</summary>
        public TableResult PressureTable { get; private set; }

        /// <summary>The table that the table result holds, a table-valued object itself.</summary>
        public Table PressureData { get; private set; }

        /// <summary>A contour result with its expression options.</summary>
        public ContourResult Contour { get; private set; }

        /// <summary>
        /// Fills the study and makes it the open project.
        /// </summary>
        public static ExampleStudy Build()
        {
            var study = new ExampleStudy();
            // The context is installed before Fill, and it stays installed afterwards; queries
            // such as ChartInformationQueryHelper.GetAllChartableResults read the project through
            // AimFrameworkContext.Instance.Context.Project, so they see this study.
            AimFrameworkContext.Instance.Context = new DataContext(study.Project);
            study.Fill();
            return study;
        }

        /// <summary>
        /// The transfer object of an object of the study.
        /// </summary>
        public static AimObjectDTO ToDto(DataObject dataObject)
        {
            // Goes through the object's data reference, so any object added to the project can be
            // turned into the transfer object that the query contracts take.
            return dataObject.GetDataReference().ToTransferObject();
        }

        /// <summary>
        /// The task transfer object of a task of the study.
        /// </summary>
        public static TaskDTO ToTaskDto(Task task)
        {
            // Only the Id is copied across, so a TaskDTO made here carries the same id as the
            // generic transfer object of the task.
            return new TaskDTO { Id = ToDto(task).Id };
        }

        /// <summary>
        /// Adds a task with its anchor object.
        /// </summary>
        public Task AddTask(string taskType, string name, UserObject anchor)
        {
            // The task type string is passed to the Task constructor, so it should match an
            // identifier registered with TaskTypes in Fill.
            Task task = Project.Add(new Task(taskType), name);
            // The anchor is added with the task as the third argument and named after the task,
            // for example "Physics Anchor". Only its data reference is stored, so callers reach
            // the anchor object again through Anchor.Bind.
            task.Anchor = Project.Add(anchor, name + " Anchor", task).GetDataReference();
            return task;
        }

        private void Fill()
        {
            // Task types are registered before any task is added. The strings after the second one
            // are the types that GetNextStepsQueryHelper gets back from
            // TaskTypes.GetNextTaskTypes, so here Import is followed by Meshing.
            TaskTypes.Register("Import", "Import Geometry", "Meshing");
            TaskTypes.Register("Meshing", "Mesh", "Physics Definition");
            TaskTypes.Register("Physics Definition", "Define Physics", "Solve Physics", "Results Evaluation");
            TaskTypes.Register("Solve Physics", "Solve");
            TaskTypes.Register("Results Evaluation", "Evaluate Results");

            Import = AddTask("Import", "Import", new UserObject());
            Meshing = AddTask("Meshing", "Meshing", new Meshing { MeshingTechnologyType = MeshingTechnology.inflationcentric });
            // The anchor is created here instead of inside the AddTask call so that the study
            // keeps a typed handle to it. Its three faces include the two faces of Fluid Region.
            PhysicsSolution = new UserObject { Location = new LocationSet("Face 1", "Face 2", "Face 3") };
            Physics = AddTask("Physics Definition", "Physics", PhysicsSolution);
            // No handle is kept for this anchor; it is bound back from the task's reference
            // further down.
            OtherPhysics = AddTask("Physics Definition", "Other Physics", new UserObject());
            Results = AddTask("Results Evaluation", "Results", new UserObject());
            // The flow is Import, then Meshing, then the two physics setups side by side; only
            // Physics leads on to Results.
            Import.Precedes(Meshing);
            Meshing.Precedes(Physics);
            Meshing.Precedes(OtherPhysics);
            Physics.Precedes(Results);
            // Groups the two sibling setups; Program passes this group to the display-object,
            // aggregate-task and tasks-to-display queries.
            PhysicsGroup = Project.Add(new TaskGroup(Physics, OtherPhysics), "Physics Group");

            // The region is added under the physics anchor, and its faces are a subset of the
            // anchor's. Face 1, which becomes the current selection below, lies in both.
            Region = Project.Add(new PhysicsRegion { Location = new LocationSet("Face 1", "Face 2") }, "Fluid Region", PhysicsSolution);
            Project.Add(new MaterialAssignment(), "Water", PhysicsSolution);
            UserObject otherSolution = OtherPhysics.Anchor.Bind<UserObject>();
            Project.Add(new MaterialAssignment(), "Air", otherSolution);
            // Simulation settings and independent-until-referenced lists hold data references, not
            // the objects themselves. Only Physics gets an independent-until-referenced entry, so
            // OtherPhysics adds nothing to that list for the group.
            Physics.SimulationSettings.Add(Project.Add(new PhysicsOptions(), "Physics Options", PhysicsSolution).GetDataReference());
            OtherPhysics.SimulationSettings.Add(Project.Add(new PhysicsOptions(), "Other Physics Options", otherSolution).GetDataReference());
            Physics.IndependentUntilReferenceds.Add(Project.Add(new SelectionSet(), "Inlet Faces", PhysicsSolution).GetDataReference());

            UserObject resultsAnchor = Results.Anchor.Bind<UserObject>();
            // The first array names the columns and each further array is a row. With three
            // columns the table is chartable, and its first column, Time, becomes the chart's x
            // axis.
            PressureData = Project.Add(new Table(new[] { "Time", "Pressure", "Velocity" }, new[] { 0.0, 101.3, 0.0 }, new[] { 1.0, 104.8, 2.5 }), "Pressure Data", resultsAnchor);
            // The result holds the table in its Table property. That is the member
            // GetAllChartableResults checks, so this result counts as chartable.
            PressureTable = Project.Add(new TableResult { Table = PressureData }, "Pressure Table", resultsAnchor);
            Contour = Project.Add(new ContourResult(), "Pressure Contour", resultsAnchor);
            // ExpressionQueryHelper returns these options without filtering, so the unavailable,
            // deprecated WallShear entry below is listed as well.
            Contour.PostExpressionOptions.Add(new ExpressionOptionsData { AELVariableName = "Pressure", CategoryStructure = "Fluid Flow", CommonlyUsed = true, IsAvailable = true, UserReadableName = "Pressure" });
            Contour.PostExpressionOptions.Add(new ExpressionOptionsData { AELVariableName = "WallShear", CategoryStructure = "Fluid Flow/Wall", IsAvailable = false, UserReadableName = "Wall Shear Stress", IsDeprecated = true });

            // The same type, PhysicsRegion, is registered under one category with two display
            // texts. This gives duplicate types for the unique-type and unique-item queries to
            // collapse.
            CreatableItemsQueries.RegisterCreationRule("UserObject", "Physics Modeling", "PhysicsRegion", "Physics Region");
            CreatableItemsQueries.RegisterCreationRule("UserObject", "Physics Modeling", "PhysicsRegion", "Solid Region");
            CreatableItemsQueries.RegisterCreationRule("UserObject", "Physics Modeling", "MaterialAssignment", "Material Assignment");
            CreatableItemsQueries.RegisterCreationRule("UserObject", "Physics Options", "PhysicsOptions", "Physics Options");
            CreatableItemsQueries.RegisterCreationRule("UserObject", "Selection Sets", "SelectionSet", "Selection Set");
            CreatableItemsQueries.RegisterCreationRule("UserObject", "Reference Frames", "ReferenceFrame", "Reference Frame");
            CreatableItemsQueries.RegisterCreationRule("UserObject", "Construction Geometry", "Plane", "Plane");
            CreatableItemsQueries.RegisterCreationRule(null, "Expressions", "NamedExpression", "Named Expression");
            // Wall is registered for PhysicsRegion under two different categories.
            CreatableItemsQueries.RegisterCreationRule("PhysicsRegion", "Fluid Flow Conditions", "Wall", "Wall");
            CreatableItemsQueries.RegisterCreationRule("PhysicsRegion", "Fluid Flow Conditions", "Inlet", "Inlet");
            CreatableItemsQueries.RegisterCreationRule("PhysicsRegion", "Solid Thermal Conditions", "Wall", "Wall");
            // These rules use the Meshing type, which is the type of the Meshing task's anchor.
            CreatableItemsQueries.RegisterCreationRule("Meshing", "Metrics", "MeshQuality", "Mesh Quality");
            CreatableItemsQueries.RegisterCreationRule("Meshing", "Mesh Controls", "Sizing", "Sizing");
            CreatableItemsQueries.RegisterCreationRule("Meshing", "Annotations", "Note", "Note");

            TypeCategoryManager.SetTypeCategory("PhysicsRegion", "PhysicsDataObject");
            TypeCategoryManager.SetTypeCategory("MaterialAssignment", "PhysicsDataObject");
            TypeCategoryManager.SetTypeCategory("PhysicsOptions", "PhysicsOptions");
            // Plane goes into the engineering datum category, which the
            // FilteredForEngineeringDatum queries leave out of their results.
            TypeCategoryManager.SetTypeCategory("Plane", TypeCategoryManager.EngineeringDatumCategory);

            // Fluid Region contains this face, which is what the filterToCurrentSelection call in
            // Program works against.
            GraphicsInterface.CurrentSelection = new LocationSet("Face 1");

            // FieldLevelHelpQueryHelper applies every pair with string.Replace, one after another
            // in enumeration order. So "Fluid Region.Inlet.Velocity" becomes "Physics
            // Region.Inlet.Velocity" and "Water.Density" becomes "Material.Density". A later key
            // also sees text changed by an earlier one.
            var replacements = new FieldHelpReplacementDictionary { { "Fluid Region", "Physics Region" }, { "Water", "Material" } };
            // The replacements are registered with the dependency resolver under the interface
            // type, not handed to a query directly.
            AimDependencyResolver.Resolver.Register<IFieldHelpReplacementDictionary>(replacements);
        }
    }
}
