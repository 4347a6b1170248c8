/*
 * Checks task labels, aggregate task lookup and simulation settings from TaskBasedQueries against
 * tasks and objects in an example study, passing them in as DTOs.
 */
using System;
using System.Linq;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Common.ExtensionMethod;
using Melmedex.Study.Core.Objects;
using Melmedex.Study.Queries.Contracts.Tasks;
using Melmedex.Study.Queries.CreateableItems;
using Melmedex.Study.Queries.Example;
using Melmedex.Study.Queries.TaskApi;
using Melmedex.Study.Tasks;
using Xunit;

namespace Melmedex.Study.Queries.Tests
{
    /// <summary>
    /// The rules of the task queries.
    /// </summary>
    public class TaskRuleTests
    {
        private readonly ExampleStudy _study = ExampleStudy.Build();
        private readonly ITaskBasedQueries _tasks = new TaskBasedQueries();

        [Fact]
        public void SolvePhysicsHasFixedLabel()
        {
            Task solve = _study.AddTask("Solve Physics", "Solve", new UserObject());

            Assert.Equal("Solve", _tasks.GetMenuDisplayNameForTask(ExampleStudy.ToTaskDto(solve)));
            // The tree label is neither the task name "Solve Physics" nor the menu label "Solve",
            // so it is set by its own fixed rule.
            Assert.Equal("Physics Solution", AimTaskTreeModelQueries.GetDisplayLabelForTaskInTaskGroupTree(ExampleStudy.ToTaskDto(solve), _tasks));
        }

        [Fact]
        public void AggregateTaskRejectsUnknownAndNonTaskIds()
        {
            Assert.Throws<ArgumentException>(() => _tasks.GetAggregateTask("Missing".ToBase64String()));
            // Region exists in the study but is not a task, so it throws the same exception as an
            // id that is unknown.
            Assert.Throws<ArgumentException>(() => _tasks.GetAggregateTask(ExampleStudy.ToDto(_study.Region).Id));
        }

        [Fact]
        public void TaskGroupTreeSkipsObjectsThatAreNoTasks()
        {
            // Physics appears twice and Region is not a task, so a single "Physics Options" entry
            // shows that Region is skipped and the duplicate gives only one setting.
            var selection = new AimObjectCollectionDTO { ExampleStudy.ToDto(_study.Region), ExampleStudy.ToDto(_study.Physics), ExampleStudy.ToDto(_study.Physics) };

            var settings = _tasks.GetSimulationSettingsForTaskAsDisplayObject(selection);

            Assert.Equal(new[] { "Physics Options" }, settings.Select(setting => setting.Id.FromBase64String()));
        }
    }
}
