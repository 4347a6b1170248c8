using Melmedex.Core.DataModel;
using Melmedex.Study.Core;

namespace Melmedex.Study.Queries.Core.TypeCategory
{
    /// <summary>
    /// Questions about the type category of an object.
    /// </summary>
    public static class TypeCategoryQueries
    {
        /// <summary>
        /// The category of the referenced object's type; empty when it has none.
        /// </summary>
        public static string GetTypeCategory(DataReference reference)
        {
            return GetTypeCategory(TypeQueries.GetObjectType(reference));
        }

        /// <summary>
        /// The category of the type; empty when it has none.
        /// </summary>
        public static string GetTypeCategory(string typeName)
        {
            return TypeCategoryManager.GetTypeCategory(typeName) ?? string.Empty;
        }

        /// <summary>
        /// Whether the referenced object's type is in the category.
        /// </summary>
        public static bool IsObjectInTypeCategory(DataReference reference, string category)
        {
            return GetTypeCategory(reference) == category;
        }
    }
}
