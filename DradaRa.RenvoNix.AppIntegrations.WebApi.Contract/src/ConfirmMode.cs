namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// How the statuses of segments of an uploaded bilingual file are replaced.
    /// </summary>
    public enum ConfirmMode
    {
        /// <summary>
        /// Segment statuses are kept.
        /// </summary>
        None,

        /// <summary>
        /// All translated segments are confirmed.
        /// </summary>
        All,

        /// <summary>
        /// Only segments confirmed in the file are confirmed.
        /// </summary>
        Confirmed
    }
}
