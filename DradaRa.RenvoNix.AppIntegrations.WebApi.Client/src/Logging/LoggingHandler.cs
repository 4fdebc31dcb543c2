/*
 * Sits in the HTTP handler chain and writes each exchange to a logger before passing the response
 * back. For each call it asks the manager for a logger and logs the request and its body. It then
 * awaits the inner handler, logs the response and its body, and signals the end of the exchange.
 */
namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Logging
{
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    ///     HttpMessageHandler with exchange logging.
    /// </summary>
    public class LoggingHandler : DelegatingHandler
    {
        /// <summary>
        /// Supplies a logger on each send, so loggers are not shared between concurrent requests.
        /// </summary>
        private readonly IHttpExchangeLoggerManager _exchangeLoggerManager;

        /// <summary>
        ///     Initializes a new instance of the <see cref="LoggingHandler" /> class.
        /// </summary>
        /// <param name="innerHandler">Inner HTTP message handler.</param>
        /// <param name="exchangeLoggerManager">Exchange logger manager.</param>
        public LoggingHandler(HttpMessageHandler innerHandler, IHttpExchangeLoggerManager exchangeLoggerManager) : base(innerHandler)
        {
            this._exchangeLoggerManager = exchangeLoggerManager;
        }

        /// <inheritdoc />
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // With NLogHttpExchangeLoggerManager this is a new instance, so every exchange gets
            // its own correlation id.
            var exchangeLogger = _exchangeLoggerManager.GetExchangeLogger();

            exchangeLogger.LogRequest(request.ToString());
            if (request.Content != null)
            {
                // The whole request body is read as text before it is sent, so a body with no
                // content is logged as an empty string.
                exchangeLogger.LogRequestContent(await request.Content.ReadAsStringAsync());
            }

            // An exception from the inner handler propagates from here, so the response lines and
            // ExchangeEnd are skipped for a failed send.
            var response = await base.SendAsync(request, cancellationToken);

            exchangeLogger.LogResponse(response.ToString());
            if (response.Content != null)
            {
                // The response body is read fully as text before the response goes back to the
                // caller.
                exchangeLogger.LogResponseContent(await response.Content.ReadAsStringAsync());
            }

            exchangeLogger.ExchangeEnd();

            return response;
        }
    }
}
