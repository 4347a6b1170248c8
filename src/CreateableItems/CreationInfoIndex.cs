using Melmedex.Study.Core;

namespace Melmedex.Study.Queries.CreateableItems
{
    /// <summary>
    /// A creatable type, with its parents for the current selection and its index among the entries
    /// of its type.
    /// </summary>
    internal class CreationInfoIndex
    {
        /// <summary>
        /// Creates the entry.
        /// </summary>
        internal CreationInfoIndex(CreationInfo creationInfo, CreationInfo creationInfoForSelection, int index)
        {
            CreationInfo = creationInfo;
            CreationInfoForSelection = creationInfoForSelection;
            Index = index;
        }

        /// <summary>
        /// The type with its parents.
        /// </summary>
        internal CreationInfo CreationInfo { get; }

        /// <summary>
        /// The type with its parents for the current selection.
        /// </summary>
        internal CreationInfo CreationInfoForSelection { get; }

        /// <summary>
        /// The index among the entries of the same type.
        /// </summary>
        internal int Index { get; }
    }
}
