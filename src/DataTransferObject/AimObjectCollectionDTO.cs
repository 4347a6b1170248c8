using System.Collections.Generic;

namespace Melmedex.Study.Addin.DataTransferObject
{
    /// <summary>
    /// A collection of objects of the study.
    /// </summary>
    public class AimObjectCollectionDTO : List<AimObjectDTO>
    {
    }
}
