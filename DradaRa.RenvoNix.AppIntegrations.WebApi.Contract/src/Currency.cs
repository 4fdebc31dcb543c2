namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// ISO 4217 code of the currency a job is priced in.
    /// </summary>
    public enum Currency
    {
        /// <summary>
        /// United States dollar.
        /// </summary>
        USD,

        /// <summary>
        /// Euro.
        /// </summary>
        EUR,

        /// <summary>
        /// Pound sterling.
        /// </summary>
        GBP,

        /// <summary>
        /// Russian ruble.
        /// </summary>
        RUB
    }
}
