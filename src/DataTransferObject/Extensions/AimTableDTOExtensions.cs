using System.Linq;
using Melmedex.Core.Expressions;
using Melmedex.Study.Core.Common.Post;

namespace Melmedex.Study.Addin.DataTransferObject.Extensions
{
    /// <summary>
    /// Conversions of tables to transfer objects.
    /// </summary>
    public static class AimTableDTOExtensions
    {
        /// <summary>
        /// The transfer object of the table of the object with the given id.
        /// </summary>
        public static AimTableDTO ToTransferObject(this ITable2 table, string dataId)
        {
            return new AimTableDTO
            {
                DataId = dataId,
                ColumnNames = table.ColumnNames.ToList(),
                Rows = table.Rows.Select(row => row.ToList()).ToList()
            };
        }

        /// <summary>
        /// The transfer object of the table that the result holds.
        /// </summary>
        public static AimTableDTO ToTransferObject(this TableResult tableResult, string dataId)
        {
            return tableResult.Table.ToTransferObject(dataId);
        }
    }
}
