using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Flurl;

namespace DradaRa.RenvoNix.AppIntegrations.Client
{
    /// <summary>
    /// A client to access document API endpoints
    /// </summary>
    public sealed class DocumentApiClient
    {
        /// <summary>
        /// ApiClient is shared with the other area clients that RenvoNixApiClient creates, so it is
        /// not owned here.
        /// </summary>
        private readonly ApiClient _client;

        private readonly string _route = "document";

        /// <summary>
        /// Internal, so instances come only from RenvoNixApiClient or from inside this assembly.
        /// </summary>
        internal DocumentApiClient(ApiClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Gets document by id
        /// </summary>
        /// <param name="documentId">Document id</param>
        /// <param name="token">Cancellation token</param>
        public Task<DocumentModel> GetDocument(string documentId, CancellationToken token = default)
        {
            // SetQueryParam on the string returns a new Url and leaves _route untouched. A null
            // documentId is passed on as is, with no check here.
            var route = _route.SetQueryParam("documentId", documentId);

            return _client.Get<DocumentModel>(route, token);
        }

        /// <summary>
        /// Updates a document file.
        /// </summary>
        /// <param name="documentId">Document id</param>
        /// <param name="file">File to attach</param>
        /// <param name="uploadDocumentPropertiesModel">Document upload properties model</param>
        /// <param name="disassembleAlgorithmName">Disassemble algorithm name. If not specified, will be set to default disassemble algorithm</param>
        /// <param name="token">Cancellation token</param>
        public Task<IReadOnlyCollection<DocumentModel>> UpdateDocument(
            string documentId, 
            FileModel file,
            UploadDocumentPropertiesModel uploadDocumentPropertiesModel = null,
            string disassembleAlgorithmName = null,
            CancellationToken token = default)
        {
            // AppendPathSegment on the string returns a Url object. Later query calls on that
            // object add to it, so the optional parameter below ends up on the same route.
            var route = _route.AppendPathSegment("update").SetQueryParam("documentId", documentId);
            // When no name is given, the parameter is left out so the server uses its default
            // algorithm.
            if (disassembleAlgorithmName != null)
            {
                route.SetQueryParam("disassembleAlgorithmName", disassembleAlgorithmName);
            }

            // The single file is wrapped in an array because PutFiles takes a collection. The
            // properties model may be null.
            return _client.PutFiles<IReadOnlyCollection<DocumentModel>>(route, new[] { file }, uploadDocumentPropertiesModel, token);
        }

        /// <summary>
        /// Renames a file
        /// </summary>
        /// <param name="documentId">Document id</param>
        /// <param name="newName">Name to set, must not be empty</param>
        /// <param name="token">Cancellation token</param>
        public Task RenameDocument(string documentId, string newName, CancellationToken token = default)
        {
            // Rejects null, empty and whitespace-only names before any request is made.
            if (string.IsNullOrWhiteSpace(newName))
            {
                throw new ArgumentException("New name must be provided.", nameof(newName));
            }

            var route = _route
                .AppendPathSegment("rename")
                .SetQueryParams(new
                {
                    documentId,
                    newName
                });

            // All data travels in the query, so the body is null.
            return _client.Put(route, null, token);
        }

        /// <summary>
        /// Deletes a document
        /// </summary>
        /// <param name="documentIds">Document ids</param>
        /// <param name="token">Cancellation token</param>
        public Task DeleteDocuments(IEnumerable<string> documentIds, CancellationToken token = default)
        {
            // A null collection throws here rather than an ArgumentException. The collection is
            // enumerated again when the query is built, so a one-shot sequence must not be passed.
            if (!documentIds.Any())
            {
                throw new ArgumentException("At least one document id must be provided.", nameof(documentIds));
            }

            // Flurl writes each id as its own repeated query value, for example
            // documentIds=a&documentIds=b. Deleting several documents is a single request.
            var route = _route
                .SetQueryParam("documentIds", documentIds);

            return _client.Delete(route, token);
        }

        /// <summary>
        /// Requests export task
        /// </summary>
        /// <param name="documentIds">Document ids</param>
        /// <param name="type">Export result type</param>
        /// <param name="stageNumber">Workflow stage number</param>
        /// <param name="token">Cancellation token</param>
        public Task<ExportDocumentTaskModel> RequestExport(IEnumerable<string> documentIds, ExportDocumentRequestType type = ExportDocumentRequestType.SourceFile,
            int? stageNumber = null, CancellationToken token = default)
        {
            // Checks the same thing as DeleteDocuments: the ids must be non-null and non-empty,
            // and they are enumerated twice.
            if (!documentIds.Any())
            {
                throw new ArgumentException("At least one document id must be provided.", nameof(documentIds));
            }

            // The type defaults to SourceFile, so every request carries a type value.
            var route = _route
                .AppendPathSegment("export")
                .SetQueryParam("documentIds", documentIds)
                .SetQueryParam("type", type);

            // stageNumber is left out when null, so the server chooses the stage. A value of 0 is
            // still sent.
            if (stageNumber.HasValue)
            {
                route = route.SetQueryParam("stageNumber", stageNumber);
            }

            // Returns a task model. Its id is later passed to DownloadExportResult to fetch the
            // zip archive.
            return _client.Post<ExportDocumentTaskModel>(route, null, token);
        }

        /// <summary>
        /// Downloads files as zip archive
        /// </summary>
        /// <param name="taskId">Export task id</param>
        /// <param name="token">Cancellation token</param>
        public Task<FileModel> DownloadExportResult(Guid taskId, CancellationToken token = default)
        {
            // The task id is a path segment here, for example "document/export/{guid}", not a
            // query value.
            var route = _route
                .AppendPathSegment("export")
                .AppendPathSegment(taskId.ToString());

            return _client.GetFile(route, token);
        }

        /// <summary>
        /// Uploads translation for document
        /// </summary>
        /// <param name="documentId">Document id</param>
        /// <param name="translation">Translated document</param>
        /// <param name="confirmTranslation">If true then document will be confirmed after translation is uploaded.</param>
        /// <param name="token">Cancellation token</param>
        public Task TranslateDocument(string documentId, FileModel translation, bool confirmTranslation, CancellationToken token = default)
        {
            // The anonymous object adds documentId. The bool is added separately and serialized by
            // Flurl as true or false.
            var route = _route
                .AppendPathSegment("translate")
                .SetQueryParams(new
                {
                    documentId
                })
                .SetQueryParam("confirmTranslation", confirmTranslation);

            // No properties model is sent with the translation file.
            return _client.PutFiles(route, new[] { translation }, null, token);
        }

        /// <summary>
        /// Translate document with XLIFF file. Uploads translation for document and after creates translation memory with the document
        /// </summary>
        /// <param name="documentId">Document id</param>
        /// <param name="confirmTranslation">If true then document will be confirmed after translation is uploaded.</param>
        /// <param name="overwriteUpdatedSegments">Overwrite updated segments option. If true then all updated segments will be overwrites in Translation Memory</param>
        /// <param name="translation">Translated document assembled in XLIFF update format</param>
        /// <param name="token">Cancellation token</param>
        public Task TranslateDocumentWithXliff(string documentId, bool confirmTranslation, bool overwriteUpdatedSegments, FileModel translation, CancellationToken token = default)
        {
            // Both flags are always sent, so a false value is passed explicitly and not left out.
            var route = _route
                .AppendPathSegment("translateWithXliff")
                .SetQueryParams(new
                {
                    documentId
                })
                .SetQueryParam("confirmTranslation", confirmTranslation)
                .SetQueryParam("overwriteUpdatedSegments", overwriteUpdatedSegments);

            return _client.PutFiles(route, new[] { translation }, null, token);
        }

        /// <summary>
        /// Gets document translation status
        /// </summary>
        /// <param name="documentId">Document id</param>
        /// <param name="token">Cancellation token</param>
        public Task<TranslationTaskStatus> GetTranslationStatus(string documentId, CancellationToken token = default)
        {
            // Gives "document/translate/status". This is the same "translate" segment that
            // TranslateDocument uses, with one more segment on the end.
            var route = _route
                .AppendPathSegment("translate")
                .AppendPathSegment("status")
                .SetQueryParams(new
                {
                    documentId
                });

            return _client.Get<TranslationTaskStatus>(route, token);
        }

        /// <summary>
        /// Assigns freelancers to stage stage
        /// </summary>
        /// <param name="documentId">Document id</param>
        /// <param name="stageNumber">Stage number</param>
        /// <param name="freelancerUserIds">Freelancer ids</param>
        /// <param name="token">Cancellation token</param>
        public Task AssignFreelancersToDocument(string documentId, short stageNumber, Guid[] freelancerUserIds, CancellationToken token = default)
        {
            // stageNumber is a short and goes in the query. The freelancer ids go in the POST
            // body.
            var route = _route.AppendPathSegment("assignFreelancers").SetQueryParams(new
            {
                documentId,
                stageNumber
            });

            // The Guid array is sent as the body without checks, so null or empty arrays reach the
            // server.
            return _client.Post(route, freelancerUserIds, token);
        }

        /// <summary>
        /// Assigns executives to stage stage
        /// </summary>
        /// <param name="documentId">Document id</param>
        /// <param name="stageNumber">Stage number</param>
        /// <param name="request">Request model with executives to assign and its assign specifications</param>
        /// <param name="token">Cancellation token</param>
        public Task AssignExecutivesToDocument(string documentId, short stageNumber, AssignExecutivesRequestModel request, CancellationToken token = default)
        {
            // Uses the "assign" segment, not "assignFreelancers". The request model in the body
            // carries the executives and how they are assigned.
            var route = _route.AppendPathSegment("assign").SetQueryParams(new
            {
                documentId,
                stageNumber
            });

            return _client.Post(route, request, token);
        }
    }
}
