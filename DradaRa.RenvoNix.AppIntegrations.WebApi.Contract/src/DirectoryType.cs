namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Lookup list that the models refer to by code or id.
    /// </summary>
    public enum DirectoryType
    {
        /// <summary>
        /// Language codes, as in the source and target languages.
        /// </summary>
        Languages,

        /// <summary>
        /// Subject domains, as in CreateProjectModel.DomainId.
        /// </summary>
        Domains,

        /// <summary>
        /// Clients, as in CreateProjectModel.ClientId.
        /// </summary>
        Clients,

        /// <summary>
        /// Vendor accounts, as in CreateProjectModel.VendorAccountId.
        /// </summary>
        Vendors
    }
}
