namespace Melmedex.Study.Addin.DataTransferObject
{
    /// <summary>
    /// One post-processing expression option.
    /// </summary>
    public class ExpressionOptionsDTO
    {
        /// <summary>
        /// The variable name in expressions.
        /// </summary>
        public string AELVariableName { get; set; }

        /// <summary>
        /// The category path the option is listed under.
        /// </summary>
        public string CategoryStructure { get; set; }

        /// <summary>
        /// Whether the option is commonly used.
        /// </summary>
        public bool CommonlyUsed { get; set; }

        /// <summary>
        /// Whether the option can be used now.
        /// </summary>
        public bool IsAvailable { get; set; }

        /// <summary>
        /// The name shown to the user.
        /// </summary>
        public string UserReadableName { get; set; }

        /// <summary>
        /// Whether the option is deprecated.
        /// </summary>
        public bool IsDeprecated { get; set; }
    }
}
