using System.Collections.Generic;
using Melmedex.Study.Addin.DataTransferObject;

namespace Melmedex.Study.Queries.Contracts
{
    /// <summary>
    /// Expression questions that the user interface asks about an object.
    /// </summary>
    public interface IExpressionQueries
    {
        /// <summary>
        /// The post-processing expression options of the object.
        /// </summary>
        IEnumerable<ExpressionOptionsDTO> GetPostExpressionOptions(AimObjectDTO aimObject);
    }
}
