using System.Collections.Generic;
using System.Linq;

namespace Melmedex.Study.Queries.Core.Help
{
    /// <summary>
    /// Prepares field names for field-level help.
    /// </summary>
    public static class FieldLevelHelpQueryHelper
    {
        /// <summary>
        /// Each field with every replacement applied.
        /// </summary>
        public static IEnumerable<string> GeneralizeFieldNames(IEnumerable<string> fields, IFieldHelpReplacementDictionary replacements)
        {
            return fields
                .Select(field => replacements.Aggregate(field, (text, replacement) => text.Replace(replacement.Key, replacement.Value)))
                .ToList();
        }
    }
}
