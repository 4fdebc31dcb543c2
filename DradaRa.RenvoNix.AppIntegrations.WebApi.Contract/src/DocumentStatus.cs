namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// State of a document in its workflow.
    /// </summary>
    public enum DocumentStatus
    {
        /// <summary>
        /// No work has been done yet.
        /// </summary>
        NotStarted,

        /// <summary>
        /// Work on the document has started.
        /// </summary>
        InProgress,

        /// <summary>
        /// All stages of the document are completed.
        /// </summary>
        Completed
    }
}
