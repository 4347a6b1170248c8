using System.Collections.Generic;
using Melmedex.Study.Core;
using Melmedex.Study.Core.Objects;

namespace Melmedex.Study.Queries.Core
{
    /// <summary>
    /// Expression options of objects.
    /// </summary>
    public static class ExpressionQueryHelper
    {
        /// <summary>
        /// The post-processing expression options that the platform lists for the object.
        /// </summary>
        public static IEnumerable<ExpressionOptionsData> GetPostExpressionOptions(UserObject userObject)
        {
            return userObject.PostExpressionOptions;
        }
    }
}
