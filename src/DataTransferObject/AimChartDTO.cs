using System.Collections.Generic;

namespace Melmedex.Study.Addin.DataTransferObject
{
    /// <summary>
    /// A chart: x values and the series plotted over them. A new chart is empty.
    /// </summary>
    public class AimChartDTO
    {
        /// <summary>
        /// The name of the x axis.
        /// </summary>
        public string XAxis { get; set; }

        /// <summary>
        /// The x values.
        /// </summary>
        public List<double> XValues { get; } = new List<double>();

        /// <summary>
        /// Each series by name, one value per x value.
        /// </summary>
        public Dictionary<string, List<double>> Series { get; } = new Dictionary<string, List<double>>();
    }
}
