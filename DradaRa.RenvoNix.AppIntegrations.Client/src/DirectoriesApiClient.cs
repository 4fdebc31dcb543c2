using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Flurl;

namespace DradaRa.RenvoNix.AppIntegrations.Client
{
    /// <summary>
    /// A client to access directory API endpoint
    /// </summary>
    public sealed class DirectoriesApiClient
    {
        /// <summary>
        /// Shared ApiClient, set by the internal constructor from RenvoNixApiClient.
        /// </summary>
        private readonly ApiClient _client;

        private readonly string _route = "directory";

        internal DirectoriesApiClient(ApiClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Gets directory model
        /// </summary>
        /// <param name="type">Directory type</param>
        /// <param name="token">Cancellation token</param>
        public Task<DirectoryModel> GetDirectory(DirectoryType type, CancellationToken token = default)
        {
            // The enum value is added as the "type" query parameter. Flurl serializes it with
            // ToString(), which gives the member name.
            var route = _route.SetQueryParam("type", type);

            return _client.Get<DirectoryModel>(route, token);
        }

        /// <summary>
        /// Reads the list of file formats from "directory/formats". The list does not depend on a
        /// directory type.
        /// </summary>
        public Task<IReadOnlyCollection<FileFormatModel>> GetSupportedFileFormat(CancellationToken token = default)
        {
            var route = _route.AppendPathSegment("formats");

            return _client.Get<IReadOnlyCollection<FileFormatModel>>(route, token);
        }
    }
}
