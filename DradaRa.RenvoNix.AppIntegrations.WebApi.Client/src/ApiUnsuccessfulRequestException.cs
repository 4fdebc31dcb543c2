/*
 * Fallback for non-success responses with no more specific mapping; the raw response body becomes
 * the exception message.
 */
using System.Net.Http;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    public class ApiUnsuccessfulRequestException : ApiRequestException
    {
        public ApiUnsuccessfulRequestException(HttpResponseMessage responseMessage, string responseContent)
            : base(responseMessage, responseContent)
        {
        }
    }
}
