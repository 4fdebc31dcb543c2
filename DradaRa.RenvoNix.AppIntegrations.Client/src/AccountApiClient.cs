using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Flurl;

namespace DradaRa.RenvoNix.AppIntegrations.Client
{
	/// <summary>
	/// A client to access account API endpoints
	/// </summary>
	public sealed class AccountApiClient
	{
		/// <summary>
		/// One shared ApiClient carries the configuration and base path for every account call.
		/// </summary>
		private readonly ApiClient _client;

		/// <summary>
		/// This is the base segment only. Each method builds a new Url from it, so the field itself
		/// never changes.
		/// </summary>
		private readonly string _route = "account";

		public AccountApiClient(ApiClient client)
		{
			_client = client;
		}

		/// <summary>
		/// Gets account information
		/// </summary>
		public Task<AccountModel> GetAccountInfo(CancellationToken token = default)
		{
			// Calls the bare "account" route with no extra path segment or query.
			return _client.Get<AccountModel>(_route, token);
		}

		/// <summary>
		/// Gets executives that can be used while assigning. Could be empty if there are no appropriate executives or not parsed yet
		/// It is supposed that amount of role items could not be too big
		/// </summary>
		public Task<IReadOnlyCollection<AssignableExecutiveModel>> GetAssignableExecutives(CancellationToken token = default)
		{
			// Gives "account/assignableExecutives". The result may be an empty collection, so
			// callers should not treat empty as an error.
			var route = _route.AppendPathSegment("assignableExecutives");

			return _client.Get<IReadOnlyCollection<AssignableExecutiveModel>>(route, token);
		}

		/// <summary>
		/// Gets all mt engines available for account which can be used while creating projects.
		/// </summary>
		public Task<IReadOnlyCollection<MTEngineModel>> GetMTEnginesForAccount(CancellationToken token = default)
		{
			var route = _route.AppendPathSegment("mtengines");

			return _client.Get<IReadOnlyCollection<MTEngineModel>>(route, token);
		}
	}
}
