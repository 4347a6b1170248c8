// Stand-in for the study platform's tasks (not the platform itself): tasks and task groups, the task
// graph, the task types with the types that may follow them, and the task cache.
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.Commands;
using Melmedex.Core.DataModel;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Study.Core.Objects;
using Melmedex.Study.Tasks;
using Melmedex.Study.Tasks.Groups;

namespace Melmedex.Study.Tasks
{
    /// <summary>
    /// A step of the study's flow, anchored on its primary object; the objects it holds are those
    /// owned, directly or not, by the task.
    /// </summary>
    public class Task : DataObject
    {
        /// <summary>
        /// Creates a task of the given type identifier.
        /// </summary>
        public Task(string taskType)
        {
            TaskType = taskType;
        }

        /// <summary>The type identifier of the task.</summary>
        public string TaskType { get; }

        /// <summary>The primary object of the task.</summary>
        public DataReference Anchor { get; set; }

        /// <summary>The simulation settings the task uses.</summary>
        public List<DataReference> SimulationSettings { get; } = new List<DataReference>();

        /// <summary>The objects that stay independent until the task references them.</summary>
        public List<DataReference> IndependentUntilReferenceds { get; } = new List<DataReference>();

        /// <summary>The tasks this one follows.</summary>
        public List<Task> UpstreamTasks { get; } = new List<Task>();

        /// <summary>The tasks that follow this one.</summary>
        public List<Task> DownstreamTasks { get; } = new List<Task>();

        /// <summary>
        /// Makes the other task follow this one.
        /// </summary>
        public void Precedes(Task downstream)
        {
            DownstreamTasks.Add(downstream);
            downstream.UpstreamTasks.Add(this);
        }

        /// <summary>
        /// The first task on the reference's owner chain, starting with the reference itself.
        /// </summary>
        internal static Task Holding(DataReference reference)
        {
            for (DataReference current = reference; current != null; current = current.Container)
            {
                Task task = current.Bind<Task>();
                if (task != null)
                {
                    return task;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// A task with the tasks that make up its aggregate: the task itself first, then, for a task
    /// group, its tasks.
    /// </summary>
    public class AggregateTask
    {
        /// <summary>
        /// Creates the aggregate of a task.
        /// </summary>
        public AggregateTask(Task task)
        {
            var tasks = new List<Task> { task };
            if (task is TaskGroup group)
            {
                tasks.AddRange(group.GetTasks());
            }

            Tasks = tasks;
        }

        /// <summary>The tasks of the aggregate, the task itself first.</summary>
        public IReadOnlyList<Task> Tasks { get; }
    }

    /// <summary>
    /// Task helpers for references.
    /// </summary>
    public static class AggregateTaskExtensions
    {
        /// <summary>
        /// The aggregate of the referenced task; ArgumentException when the reference is no task.
        /// </summary>
        public static AggregateTask ToAggregateTask(this DataReference reference)
        {
            Task task = reference.Bind<Task>() ?? throw new ArgumentException("Not a task or task group reference.");
            return new AggregateTask(task);
        }
    }

    /// <summary>
    /// The task types: their menu display names and the types that may follow each.
    /// </summary>
    public static class TaskTypes
    {
        private static readonly Dictionary<string, (string MenuDisplayName, string[] NextTaskTypes)> Types =
            new Dictionary<string, (string MenuDisplayName, string[] NextTaskTypes)>();

        /// <summary>
        /// Registers a task type, replacing any earlier registration of the identifier.
        /// </summary>
        public static void Register(string identifier, string menuDisplayName, params string[] nextTaskTypes)
        {
            Types[identifier] = (menuDisplayName, nextTaskTypes);
        }

        /// <summary>
        /// The menu display name of the type, or null for an unknown type.
        /// </summary>
        public static string GetMenuDisplayName(string identifier)
        {
            return Types.TryGetValue(identifier, out var type) ? type.MenuDisplayName : null;
        }

        /// <summary>
        /// The types that may follow the type.
        /// </summary>
        public static IEnumerable<string> GetNextTaskTypes(string identifier)
        {
            return Types.TryGetValue(identifier, out var type) ? type.NextTaskTypes : Enumerable.Empty<string>();
        }
    }
}

namespace Melmedex.Study.Tasks.Groups
{
    /// <summary>
    /// A task that groups other tasks.
    /// </summary>
    public class TaskGroup : Task
    {
        private readonly List<Task> _tasks;

        /// <summary>
        /// Creates a group of the given tasks.
        /// </summary>
        public TaskGroup(params Task[] tasks)
            : base(nameof(TaskGroup))
        {
            _tasks = tasks.ToList();
        }

        /// <summary>
        /// The tasks of the group.
        /// </summary>
        public IEnumerable<Task> GetTasks()
        {
            return _tasks;
        }
    }
}

namespace Melmedex.Study.Tasks.Logic.Queries
{
    /// <summary>
    /// Facts about a task.
    /// </summary>
    public static class TaskQueryLogic
    {
        /// <summary>The type identifier of the task.</summary>
        public static string GetTaskType(Task task)
        {
            return task.TaskType;
        }

        /// <summary>The reference of the task's primary object.</summary>
        public static DataReference GetAnchorObject(Task task)
        {
            return task.Anchor;
        }
    }

    /// <summary>
    /// Finds the task that holds a user object.
    /// </summary>
    public static class UserObjectToTaskQueryLogic
    {
        /// <summary>
        /// The task that holds the object, or null when no task holds it.
        /// </summary>
        public static Task GetTaskThatContainsUserObject(UserObject userObject)
        {
            return Task.Holding(userObject.GetDataReference().Container);
        }
    }

    /// <summary>
    /// Walks the task graph.
    /// </summary>
    public static class TaskGraphTraversalQueryLogic
    {
        /// <summary>
        /// From the task upstream, the tasks that the visitor accepts, nearest first.
        /// </summary>
        public static IEnumerable<Task> GetMatchingTasksByTraversingGraphStartingWithGivenTask(
            DataContext context, ModelTaskVisitor visitor, Task task)
        {
            var visited = new HashSet<Task> { task };
            var queue = new Queue<Task>(visited);
            while (queue.Count > 0)
            {
                Task current = queue.Dequeue();
                if (visitor.Visit(current))
                {
                    yield return current;
                }

                foreach (Task upstream in current.UpstreamTasks.Where(visited.Add))
                {
                    queue.Enqueue(upstream);
                }
            }
        }
    }
}

namespace Melmedex.Study.Tasks.Logic
{
    /// <summary>
    /// Accepts the tasks where a flow starts: those that follow no other task.
    /// </summary>
    public class ModelTaskVisitor
    {
        /// <summary>
        /// Whether the task starts a flow.
        /// </summary>
        public bool Visit(Task task)
        {
            return task.UpstreamTasks.Count == 0;
        }
    }

    /// <summary>
    /// Queries over the task graph.
    /// </summary>
    public static class TaskGraphManagementQueryLogic
    {
        /// <summary>
        /// The references of every task downstream of the referenced one, nearest first.
        /// </summary>
        public static IEnumerable<DataReference> GetAllDownstreamTasks(DataReference taskReference)
        {
            Task start = taskReference.Bind<Task>();
            var visited = new HashSet<Task> { start };
            var queue = new Queue<Task>(visited);
            while (queue.Count > 0)
            {
                foreach (Task downstream in queue.Dequeue().DownstreamTasks.Where(visited.Add))
                {
                    queue.Enqueue(downstream);
                    yield return downstream.GetDataReference();
                }
            }
        }
    }
}

namespace Melmedex.Study.Services
{
    /// <summary>
    /// Finds the task of a reference.
    /// </summary>
    public class TaskCacheClient
    {
        /// <summary>The application's client.</summary>
        public static TaskCacheClient Instance { get; } = new TaskCacheClient();

        /// <summary>
        /// The task the reference is, or the task that holds the referenced object.
        /// </summary>
        public bool TryGetTask(DataReference reference, out Task task)
        {
            task = Task.Holding(reference);
            return task != null;
        }
    }
}
