using Melmedex.Study.Addin.DataTransferObject;

namespace Melmedex.Study.Queries.Contracts
{
    /// <summary>
    /// Table questions that the user interface asks about an object.
    /// </summary>
    public interface ITableProviderQueries
    {
        /// <summary>
        /// The table of a table-valued object or a table result; null for any other object.
        /// </summary>
        AimTableDTO GetTable(AimObjectDTO addinDto);
    }
}
