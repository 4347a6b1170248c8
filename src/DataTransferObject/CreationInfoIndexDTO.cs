namespace Melmedex.Study.Addin.DataTransferObject
{
    /// <summary>
    /// A creatable type, with its parents for the current selection and its index among the entries
    /// of its type.
    /// </summary>
    public class CreationInfoIndexDTO
    {
        /// <summary>
        /// Creates the entry.
        /// </summary>
        public CreationInfoIndexDTO(CreationInfoDTO creationInfo, CreationInfoDTO creationInfoForSelection, int index)
        {
            CreationInfo = creationInfo;
            CreationInfoForSelection = creationInfoForSelection;
            Index = index;
        }

        /// <summary>
        /// The type with its parents.
        /// </summary>
        public CreationInfoDTO CreationInfo { get; }

        /// <summary>
        /// The type with its parents for the current selection.
        /// </summary>
        public CreationInfoDTO CreationInfoForSelection { get; }

        /// <summary>
        /// The index among the entries of the same type.
        /// </summary>
        public int Index { get; }
    }
}
