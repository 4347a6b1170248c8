namespace Melmedex.Study.Addin.DataTransferObject.Tasks
{
    /// <summary>
    /// An object shown in the task group tree.
    /// </summary>
    public class TaskDisplayObjectDTO
    {
        /// <summary>
        /// The object's data identifier text in Base64.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Whether types can be created under the object.
        /// </summary>
        public bool ProvidesCreatableTypes { get; set; }

        /// <summary>
        /// The class name of the object.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The type category of the object, empty when it has none.
        /// </summary>
        public string TypeCategory { get; set; }
    }
}
