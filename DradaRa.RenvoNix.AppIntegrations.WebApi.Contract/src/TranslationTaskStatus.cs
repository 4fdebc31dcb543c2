namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// State of an uploaded translation being applied to a document.
    /// </summary>
    public enum TranslationTaskStatus
    {
        /// <summary>
        /// The translation is being applied.
        /// </summary>
        InProgress,

        /// <summary>
        /// The translation was applied.
        /// </summary>
        Completed,

        /// <summary>
        /// The translation could not be applied.
        /// </summary>
        Failed
    }
}
