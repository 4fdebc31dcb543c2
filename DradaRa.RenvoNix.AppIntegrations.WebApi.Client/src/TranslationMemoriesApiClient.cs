/*
 * Wraps the translation memory endpoints of the API. Each method builds a relative URL with Flurl
 * from the translationmemory route and passes it to the shared ApiClient with a body, files or a
 * cancellation token. No method checks its arguments. Most methods add accountId to the query
 * through SetQueryParamIfNotNull, and two methods call SetQueryParam only when accountId has a
 * value. Identifiers go in the path, as in translationmemory/{tmId}/targets, or in the query, as
 * in matches?tmId=.
 */
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Extensions;
using System;
using Flurl;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Contract;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "CA1043", Justification = "Standart implementation.")]
    public sealed class TranslationMemoriesApiClient
    {
        private readonly ApiClient _client;

        private readonly string _route = "translationmemory";

        public TranslationMemoriesApiClient(ApiClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Posts model to the bare route and returns the Guid that ApiClient gives back.
        /// </summary>
        public Task<Guid> CreateTranslationMemory(CreateTranslationMemoryModel model, Guid? accountId = null, CancellationToken token = default)
        {
            // A null accountId leaves the URL as the route string. Otherwise Flurl adds accountId,
            // and the result is cast back to a string so both branches have one type.
            var url = accountId == null
                ? _route
                : (string)_route.SetQueryParam("accountId", accountId);

            return _client.Post<Guid>(url, model, token);
        }

        /// <summary>
        /// Sends the language code array as the body of a PUT to translationmemory/{tmId}/targets.
        /// </summary>
        public Task SetTranslationMemoryTargetLanguages(Guid tmId, string[] targetLanguages, Guid? accountId = null , CancellationToken token = default)
        {
            var url = _route.AppendPathSegment(tmId.ToString())
				.AppendPathSegment("targets")
				.SetQueryParamIfNotNull("accountId", accountId);
			
            return _client.Put(url, targetLanguages, token);
        }

        public Task DeleteTranslationMemory(Guid tmId, Guid? accountId = null , CancellationToken token = default)
        {
            var url = _route.AppendPathSegment(tmId.ToString())
				.SetQueryParamIfNotNull("accountId", accountId);
			
            return _client.Delete(url, token);
        }

        /// <summary>
        /// Pages through memories, with lastProcessedId and batchSize in the query.
        /// </summary>
        public Task<IReadOnlyCollection<TranslationMemoryModel>> GetTranslationMemoriesPackage(Guid? lastProcessedId, int batchSize, Guid? accountId = null , CancellationToken token = default)
        {
            // A null lastProcessedId does not throw, because Nullable ToString returns an empty
            // string, and the parameter is set from that string.
            var url = _route.SetQueryParam("lastProcessedId", lastProcessedId.ToString())
				.SetQueryParam("batchSize", batchSize)
				.SetQueryParamIfNotNull("accountId", accountId);

            return _client.Get<IReadOnlyCollection<TranslationMemoryModel>>(url, token);
        }

        /// <summary>
        /// Sends a GET to the same URL that CreateTranslationMemory posts to, through the
        /// non-generic Get, so this method hands the caller no result value.
        /// </summary>
        public Task GetEmptyTranslationmemoriesCollection(Guid? accountId = null , CancellationToken token = default)
        {
            var url = accountId == null
                ? _route
                : (string)_route.SetQueryParam("accountId", accountId);

            return _client.Get(url, token);
        }

        /// <summary>
        /// Example: tmxModel a.tmx and files [b, c] give uploads [a.tmx, b, c]. With tmxModel null,
        /// files goes through unchanged. With files null and tmxModel set, the list holds only the
        /// memory file.
        /// </summary>
        public Task ImportTranslationMemory(Guid tmId, bool replaceAllContent, FileModel tmxModel, IReadOnlyCollection<FileModel> files, Guid? accountId = null , CancellationToken token = default)
        {
            var url = _route.AppendPathSegment(tmId.ToString())
				.SetQueryParam("replaceAllContent", replaceAllContent)
				.SetQueryParamIfNotNull("accountId", accountId);

            // The memory file, when given, goes first, ahead of the other files.
            var uploads = tmxModel == null ? files : new[] { tmxModel }.Concat(files ?? Array.Empty<FileModel>()).ToList();
            // No model goes beside the files, hence the null. The Task<FileModel> from PostFiles
            // is returned as a plain Task, so callers see no result.
            return _client.PostFiles<FileModel>(url, uploads, null, token);
        }

        public Task<TranslationMemoryModel> GetMetaInfo(Guid tmId, Guid? accountId = null , CancellationToken token = default)
        {
            var url = _route.AppendPathSegment(tmId.ToString())
				.SetQueryParamIfNotNull("accountId", accountId);
			
            return _client.Get<TranslationMemoryModel>(url, token);
        }
        
        /// <summary>
        /// Lists import tasks from translationmemory/task.
        /// </summary>
        public Task<IReadOnlyCollection<TMImportTaskModel>> GetPendingTasks(Guid? accountId = null,
            CancellationToken token = default)
        {
            var url = _route
                .AppendPathSegment("task")
                .SetQueryParamIfNotNull("accountId", accountId);

            return _client.Get<IReadOnlyCollection<TMImportTaskModel>>(url, token);
        }

        /// <summary>
        /// Deletes one import task at translationmemory/task/{taskId}.
        /// </summary>
        public Task RemoveSpecifyImportTask(Guid taskId, Guid? accountId = null,
            CancellationToken token = default)
        {
            var url = _route
                .AppendPathSegment("task")
                .AppendPathSegment(taskId.ToString())
                .SetQueryParamIfNotNull("accountId", accountId);

            return _client.Delete(url, token);
        }

        /// <summary>
        /// Exports memory tmId from translationmemory/{tmId}/file, with withTags passed as a
        /// boolean query parameter.
        /// </summary>
        public async Task<FileModel> DownloadExportResult(
            Guid tmId,
            bool withTags,
            Guid? accountId = null,
            CancellationToken token = default)
        {
            var url = _route
                .AppendPathSegment(tmId.ToString())
                .AppendPathSegment("file")
                .SetQueryParam("withTags", withTags)
                .SetQueryParamIfNotNull("accountId", accountId);

            // The returned FileModel comes straight from ApiClient.GetFile.
            return await _client.GetFile(url, token);
        }

        /// <summary>
        /// Unlike the other memory methods, tmId here is a query parameter of
        /// translationmemory/matches, and request is the posted body.
        /// </summary>
        public async Task<SegmentWithMatchesModel> CheckMatches(TmMatchesRequest request, Guid tmId, Guid? accountId = null, CancellationToken token = default)
        {
            var url = _route
                .AppendPathSegment("matches")
                .SetQueryParam("tmId", tmId)
                .SetQueryParamIfNotNull("accountId", accountId);

            return await _client.Post<SegmentWithMatchesModel>(url, request, token);
        }
    }
}
