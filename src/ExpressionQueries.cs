/*
 * Converts an add-in object to its domain reference and yields the post-processing expression
 * options found for it as transfer objects. As an iterator, the conversion, binding and helper
 * call run only when the caller enumerates the result.
 */
using System.Collections.Generic;
using Melmedex.Core.DataModel;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Extensions;
using Melmedex.Study.Core;
using Melmedex.Study.Core.ExtensionMethods;
using Melmedex.Study.Core.Objects;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Queries.Core;

namespace Melmedex.Study.Queries
{
    public class ExpressionQueries : IExpressionQueries
    {
        public IEnumerable<ExpressionOptionsDTO> GetPostExpressionOptions(AimObjectDTO aimObject)
        {
            DataReference reference = aimObject.ToDomainObject();

            if (!reference.TryBind<UserObject>(out UserObject settings))
            {
                // When the reference cannot be bound as a UserObject, the caller gets an empty
                // sequence rather than null.
                yield break;
            }

            foreach (ExpressionOptionsData ed in ExpressionQueryHelper.GetPostExpressionOptions(settings))
            {
                // Only these six fields are copied from each ExpressionOptionsData.
                yield return new ExpressionOptionsDTO
                {
                    AELVariableName = ed.AELVariableName,
                    CategoryStructure = ed.CategoryStructure,
                    CommonlyUsed = ed.CommonlyUsed,
                    IsAvailable = ed.IsAvailable,
                    UserReadableName = ed.UserReadableName,
                    IsDeprecated = ed.IsDeprecated
                };
            }
        }
    }
}
