/*
 * Turns an aggregate task transfer object into its domain task and asks the injected helper for
 * that task's next steps as string key-value pairs.
 */
using Melmedex.Study.Queries.Core;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Addin.DataTransferObject.Tasks; 
using System.Collections.Generic;
using System.Linq;
using Melmedex.Study.Addin.DataTransferObject.Extensions;
using Melmedex.Study.Tasks;

namespace Melmedex.Study.Queries
{
    public class GetNextStepsQuery : IGetNextStepsQuery
    {
        private readonly GetNextStepsQueryHelper _helper;

        public GetNextStepsQuery(GetNextStepsQueryHelper helper)
        {
            _helper = helper;
        }

        public IEnumerable<KeyValuePair<string, string>> GetNextStepsForTask(AggregateTaskDTO taskDto)
        {
            // Only the first Id is used; First throws InvalidOperationException when Ids is empty.
            Task task = taskDto.Ids.First().ToTaskDomainObject();
            return _helper.GetNextStepsForTask(task);
        }
    }
}
