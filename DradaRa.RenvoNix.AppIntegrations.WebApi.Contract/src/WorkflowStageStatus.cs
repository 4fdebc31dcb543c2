namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// State of one workflow stage of a document.
    /// </summary>
    public enum WorkflowStageStatus
    {
        /// <summary>
        /// No work has been done on the stage yet.
        /// </summary>
        NotStarted,

        /// <summary>
        /// Work on the stage has started.
        /// </summary>
        InProgress,

        /// <summary>
        /// The stage is completed.
        /// </summary>
        Completed
    }
}
