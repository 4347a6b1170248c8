using Melmedex.Core.DataModel;

namespace Melmedex.Study.Queries.Core
{
    /// <summary>
    /// Questions about the type of an object.
    /// </summary>
    public static class TypeQueries
    {
        /// <summary>
        /// The class name of the referenced object.
        /// </summary>
        public static string GetObjectType(DataReference reference)
        {
            return reference.Type;
        }

        /// <summary>
        /// Whether the referenced object is of the type, by class name.
        /// </summary>
        public static bool IsObjectOfType(DataReference reference, string type)
        {
            return GetObjectType(reference) == type;
        }
    }
}
