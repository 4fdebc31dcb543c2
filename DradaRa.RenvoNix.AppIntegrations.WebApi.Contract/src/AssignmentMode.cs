namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// How new executives are assigned: added to the current ones or replacing them.
    /// </summary>
    public enum AssignmentMode
    {
        /// <summary>
        /// Add to the current executives of the stage.
        /// </summary>
        Add,

        /// <summary>
        /// Drop the current executives of the stage first.
        /// </summary>
        Replace
    }
}
