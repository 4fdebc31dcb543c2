namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Kind of a workflow stage; sent by name in the query.
    /// </summary>
    public enum StageType
    {
        /// <summary>
        /// Translating the source text.
        /// </summary>
        Translation,

        /// <summary>
        /// Editing the translation.
        /// </summary>
        Editing,

        /// <summary>
        /// Proofreading the edited translation.
        /// </summary>
        Proofreading
    }
}
