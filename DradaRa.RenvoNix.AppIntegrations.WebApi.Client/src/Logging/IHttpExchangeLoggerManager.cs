/*
 * Hands out the exchange logger that LoggingHandler uses for a single request.
 */
namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Logging
{
    public interface IHttpExchangeLoggerManager
    {
        IHttpExchangeLogger GetExchangeLogger();
    }
}
