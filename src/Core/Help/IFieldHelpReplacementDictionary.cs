using System.Collections.Generic;

namespace Melmedex.Study.Queries.Core.Help
{
    /// <summary>
    /// The replacements that generalize field names for help: specific text to general text.
    /// </summary>
    public interface IFieldHelpReplacementDictionary : IDictionary<string, string>
    {
    }
}
