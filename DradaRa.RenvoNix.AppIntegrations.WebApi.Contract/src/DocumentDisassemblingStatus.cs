namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// State of parsing a document into fragments and segments.
    /// </summary>
    public enum DocumentDisassemblingStatus
    {
        /// <summary>
        /// Parsing has not started yet.
        /// </summary>
        NotStarted,

        /// <summary>
        /// The document is being parsed.
        /// </summary>
        InProgress,

        /// <summary>
        /// The document is parsed.
        /// </summary>
        Completed,

        /// <summary>
        /// The document could not be parsed.
        /// </summary>
        Failed
    }
}
