namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Extensions;
    using DradaRa.RenvoNix.AppIntegrations.WebApi.Contract;
    using Flurl;

    /// <summary>
    /// Thin wrapper over ApiClient; every URL is relative to the "project" route, and transport,
    /// serialization and error handling are left to ApiClient.
    /// </summary>
    public sealed class ProjectApiClient
    {
        private readonly ApiClient _client;

        private readonly string _route = "project";

        public ProjectApiClient(ApiClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Gets info about project.
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="token">Cancellation token.</param>
        /// <returns>Task.</returns>
        public Task<ProjectModel> GetProject(Guid projectId, CancellationToken token = default)
        {
            // Produces "project/{projectId}"; UpdateProject and DeleteProject build the same URL
            // and differ only by HTTP verb.
            var url = _route.AppendPathSegment(projectId.ToString());
            return _client.Get<ProjectModel>(url, token);
        }

        public Task<IReadOnlyCollection<ProjectModel>> List(CancellationToken token = default)
        {
            // The fixed "list" segment sits where a project id would go in "project/{id}".
            var url = _route.AppendPathSegment("list");
            return _client.Get<IReadOnlyCollection<ProjectModel>>(url, token);
        }

        /// <summary>
        /// Create new project
        /// </summary>
        /// <param name="model">Parameters for project creation. <see cref="CreateProjectModel"/></param>
        /// <param name="files">Files to translate.</param>
        /// <returns>Task.</returns>
        public async Task<ProjectModel> CreateProject(CreateProjectModel model, IReadOnlyCollection<FileModel> files, CancellationToken token = default)
        {
            // Checks run before any request is built, so invalid input fails locally without a
            // network call.
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // files is not null-checked here, so a null collection throws ArgumentNullException
            // from Any rather than this ArgumentException.
            if (!files.Any())
            {
                throw new ArgumentException("At least one file must be provided.", nameof(files));
            }

            if (string.IsNullOrWhiteSpace(model.SourceLanguage))
            {
                throw new ArgumentException("Source language must be provided.");
            }

            // Passes if at least one entry is non-blank; blank entries alongside a valid one are
            // still sent as they are.
            if (model.TargetLanguages == null || model.TargetLanguages.All(string.IsNullOrWhiteSpace))
            {
                throw new ArgumentException("At leeast one target language must be provided.");
            }

            var url = _route.AppendPathSegment("create");

            try
            {
                // The model is sent alongside the files in the same upload request.
                return await _client.PostFiles<ProjectModel>(url, files, model, token);
            }
            catch (ApiUnsuccessfulRequestException ex)
            {
                // A 415 response is reported as DocumentFormatException so callers can tell a
                // rejected file format from other failures; every other status is rethrown
                // unchanged.
                if (ex.ResponseMessage.StatusCode == HttpStatusCode.UnsupportedMediaType)
                {
                    throw new DocumentFormatException(ex.Message);
                }

                throw;
            }
        }

        /// <summary>
        /// Add new document in existing project
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="files">Files to translate.</param>
        /// <param name="uploadDocumentPropertiesModels">Properties of documents to upload.</param>
        /// <param name="disassembleAlgorithmName">Document disassemble algorithm name.</param>
        /// <param name="externalId">External document identifier.</param>
        /// <param name="metaInfo">Meta information about the document. If specified, overrides the meta information for files from the corresponding array index.</param>
        /// <param name="token"><see cref="CancellationToken"/>.</param>
        /// <returns>Collection of Documents</returns>
        public async Task<IReadOnlyList<DocumentModel>> AddDocument(
            Guid projectId,
            IReadOnlyCollection<FileModel> files,
            IReadOnlyCollection<CreateDocumentPropertyModel> uploadDocumentPropertiesModels = null,
            string disassembleAlgorithmName = null,
            string externalId = null,
            string metaInfo = null,
            CancellationToken token = default)
        {
            // Unlike CreateProject, a null files collection is caught here too; the exception
            // message is just the parameter name.
            if (files == null || !files.Any())
            {
                throw new ArgumentException(nameof(files));
            }

            // Optional values are added only when non-null, so an omitted argument never reaches
            // the query string, not even as an empty value.
            var url = _route.AppendPathSegment("document")
                .SetQueryParam("projectId", projectId)
                .SetQueryParamIfNotNull("disassembleAlgorithmName", disassembleAlgorithmName)
                .SetQueryParamIfNotNull("externalId", externalId)
                .SetQueryParamIfNotNull("metaInfo", metaInfo);

            try
            {
                return await _client.PostFiles<IReadOnlyList<DocumentModel>>(url, files, uploadDocumentPropertiesModels, token);
            }
            catch (ApiUnsuccessfulRequestException ex)
            {
                // Same 415 mapping as CreateProject, so both upload paths surface format errors
                // the same way.
                if (ex.ResponseMessage.StatusCode == HttpStatusCode.UnsupportedMediaType)
                {
                    throw new DocumentFormatException(ex.Message);
                }

                throw;
            }
        }

        /// <summary>
        /// Add language to project.
        /// </summary>
        /// <param name="projectId">Project identifier,</param>
        /// <param name="targetLanguage">Language code to add.</param>
        /// <param name="token">Cancellation Token.</param>
        /// <returns>Task</returns>
        public Task AddLanguage(Guid projectId, string targetLanguage, CancellationToken token = default)
        {
            if (string.IsNullOrWhiteSpace(targetLanguage))
            {
                throw new ArgumentException("Target languague must be provided.");
            }

            // The anonymous object's property names become the query keys, so renaming the
            // parameters changes the request.
            var url = _route.AppendPathSegment("language")
                .SetQueryParams(new { projectId, targetLanguage });

            // The body is null; everything the request needs is carried in the query string.
            return _client.Post(url, null, token);
        }

        /// <summary>
        /// Update project changes.
        /// </summary>
        /// <param name="projectId">Project identifier</param>
        /// <param name="projectChangesModel">New project changes model</param>
        /// <returns>Task.</returns>
        public Task UpdateProject(
            Guid projectId,
            ProjectChangesModel projectChangesModel,
            CancellationToken token = default)
        {
            if (projectChangesModel == null)
            {
                throw new ArgumentNullException(nameof(projectChangesModel));
            }

            var url = _route.AppendPathSegment(projectId.ToString());
            return _client.Put(url, projectChangesModel, token);
        }

        /// <summary>
        /// Returns project statistics.
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="onlyExactMatches">Only calculate exact matches.</param>
        /// <param name="token">Cancellation Token.</param>
        /// <returns>Task.</returns>
        public Task<object> GetProjectStatistics(Guid projectId, bool onlyExactMatches = false, CancellationToken token = default)
        {
            // The flag is always sent, including when false, giving
            // "project/{id}/statistics?onlyExactMatches=...".
            var url = _route.AppendPathSegment(projectId.ToString())
                .AppendPathSegment("statistics")
                .SetQueryParam("onlyExactMatches", onlyExactMatches);

            // The result is deserialized as a plain object, so callers receive whatever shape the
            // JSON deserializer produces.
            return _client.Get<object>(url, token);
        }

        /// <summary>
        /// Delete project.
        /// </summary>
        /// <param name="projectId">Project id.</param>
        /// <param name="token">Cancellation Token.</param>
        /// <returns>Task.</returns>
        public Task DeleteProject(Guid projectId, CancellationToken token = default)
        {
            var url = _route.AppendPathSegment(projectId.ToString());
            return _client.Delete(url, token);
        }

        /// <summary>
        /// Cancel project.
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="token">Cancellation token.</param>
        /// <returns>Task.</returns>
        public Task CancelProject(Guid projectId, CancellationToken token = default)
        {
            // Cancel and restore put the id in the query rather than the path and use POST with no
            // body.
            var url = _route.AppendPathSegment("cancel")
                .SetQueryParam("projectId", projectId);

            return _client.Post(url, null, token);
        }

        /// <summary>
        /// Restore project.
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="token">Cancellation token.</param>
        /// <returns>Task.</returns>
        public Task RestoreProject(Guid projectId, CancellationToken token = default)
        {
            var url = _route.AppendPathSegment("restore")
                .SetQueryParam("projectId", projectId);

            return _client.Post(url, null, token);
        }

        /// <summary>
        /// Assign group to specific workflow stage.
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="groupName">Specialization group name.</param>
        /// <param name="workflowStage">Workflow stage.</param>
        /// <param name="targetLanguage">Language code.</param>
        /// <param name="token">Cancellation token.</param>
        /// <returns>Task.</returns>
        public Task AssignGroupToWorkflowStage(
            Guid projectId,
            string groupName,
            StageType workflowStage,
            string targetLanguage = null,
            CancellationToken token = default)
        {
            // groupName is sent even when null or empty, since only targetLanguage is conditional;
            // workflowStage goes in as a query value.
            var url = _route.AppendPathSegment(projectId.ToString())
                .AppendPathSegment("assignGroupToWorkflowStage")
                .SetQueryParams(new { groupName, workflowStage })
                .SetQueryParamIfNotNull("targetLanguage", targetLanguage);

            return _client.Put(url, null, token);
        }

        /// <summary>
        /// Get project translation memories.
        /// </summary>
        /// <param name="projectId">Unique project identifier <see cref="Guid"/></param>
        /// <param name="accountId">Unique account identifier</param>
        /// <param name="token">Cancellation token. <see cref="CancellationToken"/></param>
        /// <returns>Collection of translation memories <see cref="ProjectTranslationMemoryModel"/>.</returns>
        public Task<IReadOnlyCollection<ProjectTranslationMemoryModel>> GetProjectTranslationMemories(
            Guid projectId,
            Guid? accountId = null,
            CancellationToken token = default)
        {
            // accountId is appended only when it has a value; without it the call goes out with no
            // account qualifier.
            var url = _route.AppendPathSegment(projectId.ToString())
                .AppendPathSegment("translationmemories")
                .SetQueryParamIfNotNull("accountId", accountId);

            return _client.Get<IReadOnlyCollection<ProjectTranslationMemoryModel>>(url, token);
        }

        /// <summary>
        /// Set project translation memories.
        /// </summary>
        /// <param name="projectId">Unique project identifier. <see cref="Guid"/></param>
        /// <param name="models">Request model <see cref="TranslationMemoryForProjectModel"/></param>
        /// <param name="accountId">Unique account identifier</param>
        /// <param name="token">Cancellation token. <see cref="CancellationToken"/></param>
        /// <returns>Task.</returns>
        public Task SetProjectTranslationMemories(
            Guid projectId,
            TranslationMemoryForProjectModel[] models,
            Guid? accountId = null,
            CancellationToken token = default)
        {
            var url = _route.AppendPathSegment(projectId.ToString())
                .AppendPathSegment("translationmemories")
                .SetQueryParamIfNotNull("accountId", accountId);

            // The models array is posted as the body exactly as given, including when null or
            // empty.
            return _client.Post(url, models, token);
        }

        /// <summary>
        /// Return executive statistics.
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="token">Cancellation token.</param>
        /// <returns>Task.</returns>
        public Task<ExecutiveStatisticsModel[]> GetCompletedWorkStatistics(Guid projectId, CancellationToken token = default)
        {
            var url = _route
                .AppendPathSegment(projectId.ToString())
                .AppendPathSegment("completedWorkStatistics");

            return _client.Get<ExecutiveStatisticsModel[]>(url, token);
        }
    }
}
