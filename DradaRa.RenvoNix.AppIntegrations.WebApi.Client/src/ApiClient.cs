/*
 * Wraps one HttpClient that talks JSON to a single API root. It offers typed verbs for GET, POST,
 * PUT and DELETE, plus multipart file upload and attachment download. The constructor fixes the
 * base address, Basic credentials, Accept header and timeout. It also builds one serializer
 * settings object that is shared by request bodies, multipart JSON parts and response reading.
 * Every call passes its response through ensureResponseIsValid, which turns a non-success status
 * into a typed exception before any body is read as a result. Most methods dispose the response
 * after reading it; GetFile hands back the response stream instead.
 */
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Logging;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Contract;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Contract.Exceptions;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    public sealed class ApiClient
    {
        /// <summary>
        /// Used both as the Accept header value and as the media type of the JSON part in multipart
        /// uploads.
        /// </summary>
        private const string ContentType = "application/json";

        private readonly HttpClient _client;
        private readonly JsonSerializerSettings _jsonSerializerSettings;
        private readonly JsonMediaTypeFormatter _jsonFormatter;
        /// <summary>
        /// Wraps _jsonFormatter alone, so ReadAsAsync&lt;T&gt; reads results only through JSON,
        /// with the same converters used for writing.
        /// </summary>
        private readonly IEnumerable<MediaTypeFormatter> _formatters;

        public ApiClient(RenvoNixApiConfig config, string baseApiRoute, IHttpExchangeLoggerManager customLoggerManager = null, IEnumerable<JsonConverter> jsonConverters = null)
        {
            var endpointUri = new Uri(new Uri(config.Uri), baseApiRoute);
            _client = new HttpClient(buildHandlerChain(customLoggerManager)) { BaseAddress = endpointUri };
            // Basic credentials are "login:password" in ASCII, then Base64-encoded; login "a" and
            // password "b" give "YTpi". Non-ASCII characters become '?' under ASCII encoding.
            var byteArray = Encoding.ASCII.GetBytes($"{config.Login}:{config.Password}");
            _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
            _client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(ContentType));
            // Timeout is in milliseconds; when absent, HttpClient's default timeout stays in
            // effect.
            if (config.Timeout.HasValue)
            {
                _client.Timeout = TimeSpan.FromMilliseconds(config.Timeout.Value);
            }

            _jsonSerializerSettings = getJsonSerializerSettings(jsonConverters);
            _jsonFormatter = new JsonMediaTypeFormatter { SerializerSettings = _jsonSerializerSettings };
            _formatters = new[] { _jsonFormatter };
        }

        /// <summary>
        /// Returns fresh default settings with the given converters appended in order; a null list
        /// means no custom converters.
        /// </summary>
        private JsonSerializerSettings getJsonSerializerSettings(IEnumerable<JsonConverter> jsonConverters)
        {
            var settings = new JsonSerializerSettings();
            if (jsonConverters != null)
            {
                foreach (var converter in jsonConverters)
                {
                    settings.Converters.Add(converter);
                }
            }

            return settings;
        }

        /// <summary>
        /// Handlers are wrapped inside out, so a request passes the custom logger first, then the
        /// NLog trace logger, then the network handler. Responses come back in reverse order.
        /// </summary>
        private HttpMessageHandler buildHandlerChain(IHttpExchangeLoggerManager customLoggerManager = null)
        {
            HttpMessageHandler handler = new HttpClientHandler();
            handler = new LoggingHandler(handler, new NLogHttpExchangeLoggerManager(LogManager.GetCurrentClassLogger(), LogLevel.Trace));
            if (customLoggerManager != null)
            {
                handler = new LoggingHandler(handler, customLoggerManager);
            }

            return handler;
        }

        public async Task Post(string uri, object model, CancellationToken cancellationToken = default(CancellationToken))
        {
            // This PostAsync overload wraps the model in ObjectContent, serialized by
            // _jsonFormatter with the shared settings.
            HttpResponseMessage response = await _client.PostAsync(uri, model, _jsonFormatter, cancellationToken);
            await ensureResponseIsValid(response);
            response.Dispose();
        }

        public async Task<T> Post<T>(string uri, object model, CancellationToken cancellationToken = default(CancellationToken))
        {
            HttpResponseMessage response = await _client.PostAsync(uri, model, _jsonFormatter, cancellationToken);
            await ensureResponseIsValid(response);
            // The body is read only after the status check, so a failed response never reaches
            // deserialization into T.
            var result = await response.Content.ReadAsAsync<T>(_formatters, cancellationToken);
            response.Dispose();
            return result;
        }

        public async Task Put(string uri, object model, CancellationToken cancellationToken = default(CancellationToken))
        {
            HttpResponseMessage response = await _client.PutAsync(uri, model, _jsonFormatter, cancellationToken);
            await ensureResponseIsValid(response);
            response.Dispose();
        }

        public async Task<T> Put<T>(string uri, object model, CancellationToken cancellationToken = default(CancellationToken))
        {
            HttpResponseMessage response = await _client.PutAsync(uri, model, _jsonFormatter, cancellationToken);
            await ensureResponseIsValid(response);
            var result = await response.Content.ReadAsAsync<T>(_formatters, cancellationToken);
            response.Dispose();
            return result;
        }

        public async Task Get(string uri, CancellationToken cancellationToken = default(CancellationToken))
        {
            HttpResponseMessage response = await _client.GetAsync(uri, cancellationToken);
            await ensureResponseIsValid(response);
            response.Dispose();
        }

        public async Task<T> Get<T>(string uri, CancellationToken cancellationToken = default(CancellationToken))
        {
            HttpResponseMessage response = await _client.GetAsync(uri, cancellationToken);
            await ensureResponseIsValid(response);
            var result = await response.Content.ReadAsAsync<T>(_formatters, cancellationToken);
            response.Dispose();
            return result;
        }

        public async Task<FileModel> GetFile(string uri, CancellationToken cancellationToken = default(CancellationToken))
        {
            HttpResponseMessage response = await _client.GetAsync(uri, cancellationToken);
            await ensureResponseIsValid(response);
            // Both statuses pass the success check above, so they are treated as "no file" and
            // return null without reading a body.
            if (response.StatusCode == HttpStatusCode.NoContent || response.StatusCode == HttpStatusCode.Accepted)
            {
                return null;
            }

            // The comparison against "attachment" is exact and case-sensitive.
            if (response.Content.Headers.ContentDisposition.DispositionType != "attachment")
            {
                throw new ApiUnexpectedResponseException(response, $"Expecting ContentDisposition.DispositionType == 'attachment'. Actual value was {response.Content.Headers.ContentDisposition.DispositionType}.");
            }

            // The response is not disposed here; the returned Content stream is read from it, and
            // Name comes from the Content-Disposition filename parameter.
            var stream = await response.Content.ReadAsStreamAsync();
            return new FileModel
            {
                Name = response.Content.Headers.ContentDisposition.FileName,
                MimeType = response.Content.Headers.ContentType.MediaType,
                Content = stream
            };
        }

        /// <summary>
        /// The upload helpers take the HttpClient verb as a delegate, so POST and PUT share one
        /// body-building and validation path.
        /// </summary>
        public Task PostFiles(string uri, IReadOnlyCollection<FileModel> files, object model = null, CancellationToken token = new CancellationToken())
        {
            return uploadFiles(uri, files, model, token, _client.PostAsync);
        }

        public Task<T> PostFiles<T>(string uri, IReadOnlyCollection<FileModel> files, object model = null, CancellationToken token = new CancellationToken())
        {
            return uploadFiles<T>(uri, files, model, token, _client.PostAsync);
        }

        public Task PutFiles(string uri, IReadOnlyCollection<FileModel> files, object model = null, CancellationToken token = new CancellationToken())
        {
            return uploadFiles(uri, files, model, token, _client.PutAsync);
        }

        public Task<T> PutFiles<T>(string uri, IReadOnlyCollection<FileModel> files, object model = null, CancellationToken token = new CancellationToken())
        {
            return uploadFiles<T>(uri, files, model, token, _client.PutAsync);
        }

        public async Task Delete(string uri, CancellationToken cancellationToken = default(CancellationToken))
        {
            HttpResponseMessage response = await _client.DeleteAsync(uri, cancellationToken);
            await ensureResponseIsValid(response);
            response.Dispose();
        }

        public async Task Delete(string uri, object model, CancellationToken cancellationToken = default(CancellationToken))
        {
            // DeleteAsync has no overload that takes a body, so the request is built by hand.
            // model must be non-null, because its runtime type decides how it is serialized.
            var request = new HttpRequestMessage(HttpMethod.Delete, uri)
            {
                Content = new ObjectContent(model.GetType(), model, _jsonFormatter)
            };
            HttpResponseMessage response = await _client.SendAsync(request, cancellationToken);
            await ensureResponseIsValid(response);
            response.Dispose();
        }

        /// <summary>
        /// A body that deserializes to a non-null ApiSpecificError takes precedence over the status
        /// mapping below.
        /// </summary>
        private static async Task ensureResponseIsValid(HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
            {
                return;
            }

            var responseContent = await response.Content.ReadAsStringAsync();
            try
            {
                var apiSpecificError = JsonConvert.DeserializeObject<ApiSpecificError>(responseContent);
                if (apiSpecificError != null)
                {
                    // ApiSpecificException is not a JSON exception, so it escapes the catch blocks
                    // below; only parse failures fall through to the status checks.
                    throw new ApiSpecificException(response, apiSpecificError);
                }
            }
            catch (JsonSerializationException)
            {
                // ignore serialization errors, move on
            }
            catch (JsonReaderException)
            {
                // ignore since it just means that the content returned by the request was not serialized ApiSpecificError
            }

            // Replaces the four-character escaped sequence backslash-r-backslash-n, not real line
            // breaks, so escaped newlines in a text body become readable.
            responseContent = responseContent.Replace("\\r\\n", Environment.NewLine);
            // 404, 400, 409, 401 and 403 get dedicated subclasses; any other failure status, such
            // as 500 or 503, reaches the generic exception at the end.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                throw new NotFoundException(response, responseContent);
            }

            if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                throw new BadRequestException(response, responseContent);
            }

            if (response.StatusCode == HttpStatusCode.Conflict)
            {
                throw new ConflictRequestException(response, responseContent);
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedException(response, responseContent);
            }

            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                throw new ForbiddenException(response, responseContent);
            }

            throw new ApiUnsuccessfulRequestException(response, responseContent);
        }

        private async Task uploadFiles(string uri, IReadOnlyCollection<FileModel> files, object model, CancellationToken token, Func<string, HttpContent, CancellationToken, Task<HttpResponseMessage>> uploadFunc)
        {
            // Content is built before the request is sent, so invalid files throw
            // ArgumentException without contacting the server.
            var content = prepareUploadContent(files, model);

            var response = await uploadFunc(uri, content, token);
            await ensureResponseIsValid(response);
            response.Dispose();            
        }

        private async Task<T> uploadFiles<T>(string uri, IReadOnlyCollection<FileModel> files, object model, CancellationToken token, Func<string, HttpContent, CancellationToken, Task<HttpResponseMessage>> uploadFunc)
        {
            var content = prepareUploadContent(files, model);

            var response = await uploadFunc(uri, content, token);
            await ensureResponseIsValid(response);
            var result = await response.Content.ReadAsAsync<T>(_formatters, token);
            response.Dispose();
            return result;
        }

        private HttpContent prepareUploadContent(IReadOnlyCollection<FileModel> files, object model)
        {
            // A null collection fails here in Any() with ArgumentNullException rather than with
            // the message below.
            if (!files.Any())
            {
                throw new ArgumentException("At least one file must be provided.", nameof(files));
            }

            var content = new MultipartFormDataContent();
            foreach (var fileModel in files)
            {
                // Each file is checked as it is added; the first invalid entry stops the loop with
                // ArgumentException.
                if (fileModel == null)
                {
                    throw new ArgumentException("File model cannot be null.");
                }

                if (String.IsNullOrWhiteSpace(fileModel.Name))
                {
                    throw new ArgumentException("File name must be provided.");
                }

                if (fileModel.Content == null)
                {
                    throw new ArgumentException("File content must be provided.");
                }

                var fileContent = new StreamContent(fileModel.Content);
                // Each part carries a form-data disposition with a filename only, and no form
                // field name.
                fileContent.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                {
                    FileName = fileModel.Name
                };

                string contentType;
                // An explicit MimeType wins; otherwise only the .docx extension is recognised,
                // case-insensitively. For example, "Report.DOCX" gets the Word document type and
                // "scan.pdf" gets application/octet-stream.
                if (!String.IsNullOrWhiteSpace(fileModel.MimeType))
                    contentType = fileModel.MimeType;
                else
                    contentType = String.Equals(Path.GetExtension(fileModel.Name), ".docx", StringComparison.InvariantCultureIgnoreCase)
                        ? "application/vnd.openxmlformats-officedocument.wordprocessingml.document"
                        : "application/octet-stream";

                fileContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(contentType);
                content.Add(fileContent);
            }

            // The model, if given, becomes the last part, after all file parts: JSON from the
            // shared serializer settings, encoded as UTF-8 with type application/json.
            if (model != null)
            {
                var stringContent = new StringContent(JsonConvert.SerializeObject(model, _jsonSerializerSettings), Encoding.UTF8, ContentType);
                content.Add(stringContent);
            }

            return content;
        }
    }
}
