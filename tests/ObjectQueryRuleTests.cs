/*
 * Checks how the chart, table and expression queries treat tables, missing objects and
 * non-chartable results, using objects added to an example study. Each object is turned into a DTO
 * with ExampleStudy.ToDto before it is passed to a query, so the queries work from the DTO rather
 * than from the object itself.
 */
using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.Expressions;
using Melmedex.Study.Addin.DataTransferObject;
using Melmedex.Study.Common.ExtensionMethod;
using Melmedex.Study.Core.Common.Post;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Queries.Example;
using Xunit;

namespace Melmedex.Study.Queries.Tests
{
    /// <summary>
    /// The rules of the chart, table and expression queries.
    /// </summary>
    public class ObjectQueryRuleTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test starts from its
        /// own newly built study.
        /// </summary>
        private readonly ExampleStudy _study = ExampleStudy.Build();
        private readonly IChartProviderQueries _charts = new ChartProviderQueries();

        /// <summary>
        /// A result that is a table itself and also holds one.
        /// </summary>
        private sealed class TableValuedResult : TableResult, ITable2
        {
            /// <summary>
            /// This differs from the column names of the held PressureData, so the first assertion
            /// can tell which of the two tables the query returned.
            /// </summary>
            public IReadOnlyList<string> ColumnNames { get; } = new[] { "Own" };

            public IReadOnlyList<IReadOnlyList<double>> Rows { get; } = new[] { new[] { 7.0 } };
        }

        [Fact]
        public void TableThroughITable2BeforeTableResultAndNullForNeither()
        {
            ITableProviderQueries tables = new TableProviderQueries();
            var both = _study.Project.Add(new TableValuedResult { Table = _study.PressureData }, "Both");

            // The result holds PressureData as its Table but also implements ITable2, and "Own"
            // coming back shows that the ITable2 view wins.
            Assert.Equal(new[] { "Own" }, tables.GetTable(ExampleStudy.ToDto(both)).ColumnNames);
            // Contour is neither a TableResult nor an ITable2, so the query returns null rather
            // than throwing.
            Assert.Null(tables.GetTable(ExampleStudy.ToDto(_study.Contour)));
        }

        [Fact]
        public void UnbindableObjectIsNotChartableAndHasNoExpressionOptions()
        {
            // No object in the study has this id, so nothing can be bound to the DTO.
            var missing = new AimObjectDTO { Id = "Missing".ToBase64String() };
            AimObjectDTO notUserObject = ExampleStudy.ToDto(_study.PressureData);

            Assert.False(_charts.IsChartable(missing, "Table"));
            Assert.False(_charts.IsChartable(notUserObject, "Table"));
            // Even for an id that does not bind, GetChart returns a chart object with no axis, x
            // values or series, not null.
            AimChartDTO chart = _charts.GetChart(missing, "Table");
            Assert.True(chart.XAxis == null && !chart.XValues.Any() && !chart.Series.Any());
            Assert.Empty(new ExpressionQueries().GetPostExpressionOptions(missing));
        }

        [Fact]
        public void TableOfOneColumnIsNotChartable()
        {
            // A single "Time" column with one value leaves no second column to plot against it.
            var single = _study.Project.Add(new TableResult { Table = new Table(new[] { "Time" }, new[] { 0.0 }) }, "Single Column", _study.Results);
            AimObjectDTO singleDto = ExampleStudy.ToDto(single);

            Assert.False(_charts.IsChartable(singleDto, "Table"));
            Assert.Empty(_charts.GetChart(singleDto, "Table").XValues);
            Assert.False(_charts.IsChartable(ExampleStudy.ToDto(_study.PressureTable), "Table.ColumnNames"));
            // The one-column result added above is left out, so the only chartable result is the
            // pressure table.
            Assert.Equal(new[] { "Pressure Table" }, JobTests.Names(_charts.GetAllChartableResults()));
        }
    }
}
