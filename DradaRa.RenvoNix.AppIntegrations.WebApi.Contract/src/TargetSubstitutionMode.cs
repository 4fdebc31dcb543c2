namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Which translations of an uploaded bilingual file are substituted into the document.
    /// </summary>
    public enum TargetSubstitutionMode
    {
        /// <summary>
        /// No translations are substituted.
        /// </summary>
        None,

        /// <summary>
        /// All translations are substituted.
        /// </summary>
        All,

        /// <summary>
        /// Only confirmed translations are substituted.
        /// </summary>
        Confirmed
    }
}
