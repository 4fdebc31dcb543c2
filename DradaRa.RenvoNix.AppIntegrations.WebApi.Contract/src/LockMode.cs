namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Which translations of an uploaded bilingual file are locked.
    /// </summary>
    public enum LockMode
    {
        /// <summary>
        /// No translations are locked.
        /// </summary>
        None,

        /// <summary>
        /// All translations are locked.
        /// </summary>
        All,

        /// <summary>
        /// Only confirmed translations are locked.
        /// </summary>
        Confirmed
    }
}
