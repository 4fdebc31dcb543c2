/*
 * Writes the parts of one HTTP exchange to an NLog logger, at a level fixed when the instance is
 * created. Every message carries the same correlation id, so the request and response lines of one
 * exchange can be matched in the log.
 */
namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Logging
{
    using System;
    using NLog;

    internal class NLogHttpExchangeLogger : IHttpExchangeLogger
    {
        private readonly Logger _logger;
        private readonly LogLevel _logLevel;

        /// <summary>
        /// Created once per instance, so all four messages of one exchange share this id and differ
        /// from those of other exchanges.
        /// </summary>
        private readonly Guid _correlationId = Guid.NewGuid();

        public NLogHttpExchangeLogger(Logger logger, LogLevel logLevel)
        {
            this._logger = logger;
            this._logLevel = logLevel;
        }

        public void LogRequest(string request)
        {
            // Placeholder {0} takes the correlation id and {1} takes the text, giving "Request
            // (correlation id <guid>): <text>".
            this._logger.Log(this._logLevel, "Request (correlation id {0}): {1}", this._correlationId, request);
        }

        public void LogRequestContent(string requestContent)
        {
            this._logger.Log(this._logLevel, "Request content (correlation id {0}): {1}", this._correlationId, requestContent);
        }

        public void LogResponse(string response)
        {
            this._logger.Log(this._logLevel, "Response (correlation id {0}): {1}", this._correlationId, response);
        }

        public void LogResponseContent(string responseContent)
        {
            this._logger.Log(this._logLevel, "Response content (correlation id {0}): {1}", this._correlationId, responseContent);
        }

        /// <summary>
        /// Nothing is buffered, so ending an exchange needs no action here.
        /// </summary>
        public void ExchangeEnd()
        {
            // Do nothing
        }
    }
}
