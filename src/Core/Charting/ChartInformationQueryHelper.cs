using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.Expressions;
using Melmedex.Study.Addin.Core;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Addin.DataTransferObject.Extensions;
using Melmedex.Study.Core.Common.Post;
using Melmedex.Study.Core.ExtensionMethods;
using Melmedex.Study.Core.Objects;

namespace Melmedex.Study.Queries.Core.Charting
{
    /// <summary>
    /// Charts of the tables that objects hold. A member is named by its path of dotted property
    /// names, and is chartable when it holds a table of at least two columns.
    /// </summary>
    public static class ChartInformationQueryHelper
    {
        /// <summary>
        /// Whether the member at memberPath of the object holds a table of at least two columns.
        /// </summary>
        public static bool IsChartable(UserObject userObject, string memberPath)
        {
            return GetChartableTable(userObject, memberPath) != null;
        }

        /// <summary>
        /// The chart of the member's table: the first column is x, each other column a series.
        /// Empty when the member is not chartable.
        /// </summary>
        public static AimChartDTO GetChart(UserObject userObject, string memberPath)
        {
            var chart = new AimChartDTO();
            ITable2 table = GetChartableTable(userObject, memberPath);
            if (table == null)
            {
                return chart;
            }

            chart.XAxis = table.ColumnNames[0];
            chart.XValues.AddRange(table.Rows.Select(row => row[0]));
            for (int column = 1; column < table.ColumnNames.Count; column++)
            {
                chart.Series.Add(table.ColumnNames[column], table.Rows.Select(row => row[column]).ToList());
            }

            return chart;
        }

        /// <summary>
        /// The project's table results whose table is chartable.
        /// </summary>
        public static IEnumerable<AimObjectDTO> GetAllChartableResults()
        {
            return AimFrameworkContext.Instance.Context.Project.DataReferences
                .Where(reference => reference.TryBind(out TableResult result) && IsChartable(result, nameof(TableResult.Table)))
                .Select(reference => reference.ToTransferObject())
                .ToList();
        }

        private static ITable2 GetChartableTable(object owner, string memberPath)
        {
            object member = owner;
            foreach (string propertyName in memberPath.Split('.'))
            {
                member = member?.GetType().GetProperty(propertyName)?.GetValue(member);
            }

            return member is ITable2 table && table.ColumnNames.Count >= 2 ? table : null;
        }
    }
}
