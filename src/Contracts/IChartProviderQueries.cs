using System.Collections.Generic;
using Melmedex.Study.Addin.DataTransferObject;

namespace Melmedex.Study.Queries.Contracts
{
    /// <summary>
    /// Chart questions that the user interface asks about an object.
    /// </summary>
    public interface IChartProviderQueries
    {
        /// <summary>
        /// Whether the member at memberPath of the object can be charted.
        /// </summary>
        bool IsChartable(AimObjectDTO aimObject, string memberPath);

        /// <summary>
        /// The project's results that can be charted.
        /// </summary>
        IEnumerable<AimObjectDTO> GetAllChartableResults();

        /// <summary>
        /// The chart of the member at memberPath of the object.
        /// </summary>
        AimChartDTO GetChart(AimObjectDTO aimObject, string memberPath);
    }
}
