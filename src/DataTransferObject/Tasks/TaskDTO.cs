namespace Melmedex.Study.Addin.DataTransferObject.Tasks
{
    /// <summary>
    /// A task as the user interface sees it.
    /// </summary>
    public class TaskDTO
    {
        /// <summary>
        /// The task's data identifier text in Base64.
        /// </summary>
        public string Id { get; set; }
    }
}
