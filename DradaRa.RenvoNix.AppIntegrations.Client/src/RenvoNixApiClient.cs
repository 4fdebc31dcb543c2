/*
 * Builds one ApiClient from the given config and optional logger manager, then shares that single
 * instance among seven area clients, each exposed as a property. Callers build this object once
 * and reach each API area through its property, so every request from any area goes through the
 * same ApiClient.
 */
using DradaRa.RenvoNix.AppIntegrations.Contract;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Logging;

namespace DradaRa.RenvoNix.AppIntegrations.Client
{
    public class RenvoNixApiClient
    {
        /// <summary>
        /// Setters are private, so these properties are assigned only in the constructor below.
        /// </summary>
        public DirectoriesApiClient Directories { get; private set; }

        public DocumentApiClient Documents { get; private set; }

        public ProjectApiClient Projects { get; private set; }

        public TranslationMemoriesApiClient TranslationMemories { get; private set; }

        public AccountApiClient Account { get; private set; }

        public InvoiceApiClient Invoice { get; private set; }

        public PlaceholderFormatApiClient PlaceholderFormat { get; private set; }

        /// <summary>
        /// customLoggerManager may be left null, and it is passed on to ApiClient unchanged.
        /// </summary>
        public RenvoNixApiClient(RenvoNixApiConfig config, IHttpExchangeLoggerManager customLoggerManager = null)
        {
            // A LanguageTagConverter is registered with ApiClient, so language tag types in the
            // models go through this converter.
            // Every route in the area clients is relative to this base, for example
            // "api/integration/v1/document/export".
            var client = new ApiClient(config, "api/integration/v1/", customLoggerManager, new[] { new LanguageTagConverter() });

            // Every area client receives the same instance, so whatever is configured on it here
            // applies to all areas.
            Account = new AccountApiClient(client);
            Directories = new DirectoriesApiClient(client);
            Documents = new DocumentApiClient(client);
            Projects = new ProjectApiClient(client);
            TranslationMemories = new TranslationMemoriesApiClient(client);
            Invoice = new InvoiceApiClient(client);
            PlaceholderFormat = new PlaceholderFormatApiClient(client);
        }
    }
}
