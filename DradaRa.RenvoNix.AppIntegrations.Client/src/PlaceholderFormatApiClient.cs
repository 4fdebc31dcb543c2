using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Flurl;

namespace DradaRa.RenvoNix.AppIntegrations.Client
{
	/// <summary>
	/// A client to access placeholder format API endpoints
	/// </summary>
	public sealed class PlaceholderFormatApiClient
	{
		/// <summary>
		/// Shared ApiClient. The constructor is public, so a client can also be built outside
		/// RenvoNixApiClient.
		/// </summary>
		private readonly ApiClient _client;

		private readonly string _route = "placeholders";

		public PlaceholderFormatApiClient(ApiClient client)
		{
			_client = client;
		}

		/// <summary>
		/// Get placeholder formats
		/// </summary>
		public Task<IReadOnlyCollection<PlaceholderFormatModel>> Get(CancellationToken token = default)
		{
			// Reads every format from the bare "placeholders" route.
			return _client.Get<IReadOnlyCollection<PlaceholderFormatModel>>(_route, token);
		}

		/// <summary>
		/// Validate placeholder format
		/// </summary>
		/// <param name="format">Placeholder format</param>
		public Task Validate(string format, CancellationToken token = default)
		{
			// The format goes in the query, so Flurl URL-encodes the special characters in it.
			var route = _route.AppendPathSegment("validate")
				.SetQueryParam("format", format);

			// Nothing is returned. The result comes from whether the call completes or throws.
			return _client.Get(route, token);
		}

		/// <summary>
		/// Update the format of the placeholders
		/// </summary>
		public Task Update(ICollection<PlaceholderFormatModel> formats, CancellationToken token = default)
		{
			// Sends the whole collection in a single PUT to the base route.
			return _client.Put(_route, formats, token);
		}
	}
}
