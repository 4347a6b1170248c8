using System.Collections.Generic;

namespace Melmedex.Study.Queries.Contracts
{
    /// <summary>
    /// Prepares field names for field-level help.
    /// </summary>
    public interface IPrepareFieldLevelHelpQuery
    {
        /// <summary>
        /// The field names with their specific parts replaced by general ones.
        /// </summary>
        IEnumerable<string> GeneralizeFieldNames(IEnumerable<string> fieldStrings);
    }
}
