namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Logging
{
    using NLog;

    /// <summary>
    ///     HTTP logger, based on NLog.
    /// </summary>
    public class NLogHttpExchangeLoggerManager : IHttpExchangeLoggerManager
    {
        private readonly Logger _logger;
        private readonly LogLevel _logLevel;

        /// <summary>
        ///     Initializes a new instance of the <see cref="NLogHttpExchangeLoggerManager" /> class.
        /// </summary>
        /// <param name="logger">NLog logger.</param>
        /// <param name="logLevel">NLog logger level.</param>
        public NLogHttpExchangeLoggerManager(Logger logger, LogLevel logLevel)
        {
            this._logger = logger;
            this._logLevel = logLevel;
        }

        /// <inheritdoc />
        public IHttpExchangeLogger GetExchangeLogger()
        {
            // A fresh logger on every call, which is what gives each HTTP exchange its own
            // correlation id.
            return new NLogHttpExchangeLogger(this._logger, this._logLevel);
        }
    }
}
