using System.Collections.Generic;

namespace Melmedex.Study.Addin.DataTransferObject
{
    /// <summary>
    /// An entry of an application menu: a category with its types, or a type to create.
    /// </summary>
    public class ApplicationMenuEntryDTO
    {
        /// <summary>
        /// Creates an entry.
        /// </summary>
        public ApplicationMenuEntryDTO(string index, string name, string displayText, string icon, bool isChecked)
        {
            Index = index;
            Name = name;
            DisplayText = displayText;
            Icon = icon;
            IsChecked = isChecked;
        }

        /// <summary>
        /// The index of the entry, as text.
        /// </summary>
        public string Index { get; }

        /// <summary>
        /// The category or type name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The text shown.
        /// </summary>
        public string DisplayText { get; }

        /// <summary>
        /// The icon of the entry.
        /// </summary>
        public string Icon { get; }

        /// <summary>
        /// Whether the entry is checked.
        /// </summary>
        public bool IsChecked { get; }

        /// <summary>
        /// The entries below this one.
        /// </summary>
        public List<ApplicationMenuEntryDTO> Children { get; } = new List<ApplicationMenuEntryDTO>();

        /// <summary>
        /// The objects that best own a new object of the type.
        /// </summary>
        public List<AimObjectDTO> MostApplicableParents { get; } = new List<AimObjectDTO>();

        /// <summary>
        /// The objects that best own a new object of the type, for the current selection.
        /// </summary>
        public List<AimObjectDTO> MostApplicableParentsForSelection { get; } = new List<AimObjectDTO>();

        /// <summary>
        /// Whether the entry opens the submenu feature set.
        /// </summary>
        public bool UseSubmenuFeatureSet { get; set; }

        /// <summary>
        /// The objects a new object of the type can be copied from.
        /// </summary>
        public List<AimObjectDTO> TypeSupportsCopyFrom { get; set; } = new List<AimObjectDTO>();
    }
}
