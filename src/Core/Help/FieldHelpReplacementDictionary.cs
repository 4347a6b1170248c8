using System.Collections.Generic;

namespace Melmedex.Study.Queries.Core.Help
{
    /// <summary>
    /// The replacements that the host fills and registers.
    /// </summary>
    public class FieldHelpReplacementDictionary : Dictionary<string, string>, IFieldHelpReplacementDictionary
    {
    }
}
