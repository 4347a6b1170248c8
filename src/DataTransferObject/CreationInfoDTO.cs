using System.Collections.Generic;

namespace Melmedex.Study.Addin.DataTransferObject
{
    /// <summary>
    /// A type that can be created, with the objects that may own it.
    /// </summary>
    public class CreationInfoDTO
    {
        /// <summary>
        /// The class name of the type.
        /// </summary>
        public string TypeString { get; set; }

        /// <summary>
        /// The text shown for the type.
        /// </summary>
        public string DisplayText { get; set; }

        /// <summary>
        /// The objects that may own a new object of the type.
        /// </summary>
        public List<AimObjectDTO> ApplicableParents { get; set; } = new List<AimObjectDTO>();
    }
}
