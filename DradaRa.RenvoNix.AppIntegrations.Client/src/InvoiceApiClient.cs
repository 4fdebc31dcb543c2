using System;
using System.Threading;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Flurl;

namespace DradaRa.RenvoNix.AppIntegrations.Client
{
    /// <summary>
    /// A client to access invoice API endpoints
    /// </summary>
    public sealed class InvoiceApiClient
    {
        /// <summary>
        /// Shared ApiClient, not owned or disposed here.
        /// </summary>
        private readonly ApiClient _client;

        private readonly string _route = "invoice";

        internal InvoiceApiClient(ApiClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Schedule import of a job
        /// </summary>
        /// <param name="model">Import job model</param>
        /// <returns>Job id</returns>
        public Task<string> ImportJob(ImportJobModel model, CancellationToken token = default)
        {
            // Posts to "invoice/job". The returned string is the id of the scheduled job, not of
            // an invoice.
            var route = _route
                .AppendPathSegment("job");

            return _client.Post<string>(route, model, token);
        }

        /// <summary>
        /// Create job invoice and associate it with a job
        /// </summary>
        /// <param name="model">Create invoice model</param>
        /// <returns>Invoice id</returns>
        public Task<string> CreateInvoice(CreateInvoiceModel model, CancellationToken token = default)
        {
            // Creating an invoice posts to the bare "invoice" route with the model in the body.
            return _client.Post<string>(_route, model, token);
        }

        /// <summary>
        /// Cancel job invoice and deassociate it with a job
        /// </summary>
        /// <param name="model">Cancel invoice model</param>
        public Task CancelInvoice(CancelInvoiceModel model, CancellationToken token = default)
        {
            // Cancelling uses DELETE on the same bare route, and the cancel model is sent as the
            // request body.
            return _client.Delete(_route, model, token);
        }

        /// <summary>
        /// Download invoice file
        /// </summary>
        /// <param name="userId">User id</param>
        /// <param name="invoiceId">Invoice id</param>
        /// <param name="language">Language (currently supports en-US and ru-RU)</param>
        /// <returns>Downloaded file</returns>
        public Task<FileModel> GetInvoice(Guid userId, string invoiceId, string language, CancellationToken token = default)
        {
            // All three values go in the query. The language string is passed as is, with no check
            // against supported values.
            var route = _route
                .SetQueryParam("userId", userId)
                .SetQueryParam("invoiceId", invoiceId)
                .SetQueryParam("language", language);

            return _client.GetFile(route, token);
        }
    }
}
