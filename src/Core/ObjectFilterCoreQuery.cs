using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.DataModel;
using Melmedex.Study.Core.ExtensionMethods;
using Melmedex.Study.Core.Objects;

namespace Melmedex.Study.Queries.Core
{
    /// <summary>
    /// Filters objects for the user interface.
    /// </summary>
    public static class ObjectFilterCoreQuery
    {
        /// <summary>
        /// The references of the set that the user can navigate to: those of user objects.
        /// </summary>
        public static IEnumerable<DataReference> NavigableItems(DataReferenceSet dataReferences)
        {
            return dataReferences.Where(reference => reference.TryBind(out UserObject _));
        }
    }
}
