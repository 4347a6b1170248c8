using System.Collections.Generic;
using Melmedex.Study.Addin.DataTransferObject.Tasks;

namespace Melmedex.Study.Queries.Contracts
{
    /// <summary>
    /// The steps that may follow a task.
    /// </summary>
    public interface IGetNextStepsQuery
    {
        /// <summary>
        /// The task types that may follow the task, each with its menu display name.
        /// </summary>
        IEnumerable<KeyValuePair<string, string>> GetNextStepsForTask(AggregateTaskDTO taskDto);
    }
}
