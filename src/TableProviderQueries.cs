/*
 * Binds an add-in object to a table and converts it into a table transfer object. ITable2 is tried
 * first and TableResult second, and both converters receive the caller's Id string unchanged.
 */
using Melmedex.Core.Expressions;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Extensions;
using Melmedex.Study.Core;
using Melmedex.Study.Core.Common.Post;
using Melmedex.Study.Core.ExtensionMethods;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Queries.Core;

namespace Melmedex.Study.Queries
{
    public class TableProviderQueries : ITableProviderQueries
    {
        public AimTableDTO GetTable(AimObjectDTO addinDto)
        {
            var domainObject = addinDto.ToDomainObject();

            // Because this check runs first, an object that binds as both kinds is always
            // converted through the ITable2 path.
            if (domainObject.TryBind(out ITable2 resultTable))
            {
                return GetTableFromITable2(resultTable, addinDto.Id);
            }

            if (domainObject.TryBind(out TableResult tableResult))
            {
                return GetTableFromTableResult(tableResult, addinDto.Id);
            }

            // When neither binding succeeds, the result is null rather than an empty table, so
            // callers have to check for it.
            return null;
        }

        private AimTableDTO GetTableFromITable2(ITable2 table, string dataId)
        {
            return AimTableDTOExtensions.ToTransferObject(table, dataId);
        }

        private AimTableDTO GetTableFromTableResult(TableResult tableResult, string dataId)
        {
            return AimTableDTOExtensions.ToTransferObject(tableResult, dataId);
        }
   }
}
