/*
 * Receives one HTTP exchange as text in four parts, request first, then response, and then an end
 * call.
 */
namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client.Logging
{
    public interface IHttpExchangeLogger
    {
        void LogRequest(string request);

        void LogRequestContent(string requestContent);

        void LogResponse(string response);

        void LogResponseContent(string responseContent);

        void ExchangeEnd();
    }
}
