using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Core.Objects;
using System.Collections.Generic;
using Melmedex.Study.Addin.DataTransferObject.Extensions;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Queries.Core.Charting;
using Melmedex.Study.Core.ExtensionMethods;

namespace Melmedex.Study.Queries
{
    /// <summary>
    /// Answers chart questions for the user interface by binding the transferred object to a
    /// UserObject and handing it to the charting helper.
    /// </summary>
    public class ChartProviderQueries : IChartProviderQueries
    {
        /// <summary>
        /// Returns false, never throws, when the object cannot be bound as a UserObject.
        /// </summary>
        public bool IsChartable(AimObjectDTO aimObject, string memberPath)
        {
            var domainObj = aimObject.ToDomainObject();
            // store the reference in a UserObject
            if (!domainObj.TryBind<UserObject>(out var uo))
            {
                // if the referenced result could not be bound in a user object return false
                return false;
            }
            else
            {
                // check whether the referenced result was chartable or not
                return ChartInformationQueryHelper.IsChartable(uo, memberPath);
            }
        }

        public IEnumerable<AimObjectDTO> GetAllChartableResults()
        {
            return ChartInformationQueryHelper.GetAllChartableResults();
        }

        /// <summary>
        /// An unbindable object yields a new empty AimChartDTO rather than null, so callers need no
        /// null check.
        /// </summary>
        public AimChartDTO GetChart(AimObjectDTO aimObject, string memberPath)
        {
            var domainObj = aimObject.ToDomainObject();
            // store the reference in a UserObject
            if (!domainObj.TryBind<UserObject>(out var uo))
            {
                // return an empty chart
                return new AimChartDTO();
            }
            else
            {
                // return the requested chart
                return ChartInformationQueryHelper.GetChart(uo, memberPath);
            }
        }
    }
}
