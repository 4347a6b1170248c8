namespace Melmedex.Study.Addin.DataTransferObject
{
    /// <summary>
    /// An object of the study as the user interface sees it.
    /// </summary>
    public class AimObjectDTO
    {
        /// <summary>
        /// The object's data identifier text in Base64.
        /// </summary>
        public string Id { get; set; }
    }
}
