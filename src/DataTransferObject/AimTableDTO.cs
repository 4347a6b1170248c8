using System.Collections.Generic;

namespace Melmedex.Study.Addin.DataTransferObject
{
    /// <summary>
    /// A table of an object.
    /// </summary>
    public class AimTableDTO
    {
        /// <summary>
        /// The id of the object the table belongs to.
        /// </summary>
        public string DataId { get; set; }

        /// <summary>
        /// The names of the columns.
        /// </summary>
        public List<string> ColumnNames { get; set; }

        /// <summary>
        /// The rows, one value per column.
        /// </summary>
        public List<List<double>> Rows { get; set; }
    }
}
