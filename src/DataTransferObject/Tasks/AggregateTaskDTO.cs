using System.Collections.Generic;

namespace Melmedex.Study.Addin.DataTransferObject.Tasks
{
    /// <summary>
    /// A task with the tasks of its aggregate.
    /// </summary>
    public class AggregateTaskDTO
    {
        /// <summary>
        /// The Base64 ids of the aggregate's tasks, the task itself first.
        /// </summary>
        public List<string> Ids { get; set; } = new List<string>();
    }
}
