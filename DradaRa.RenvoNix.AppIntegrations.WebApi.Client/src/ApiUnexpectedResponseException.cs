/*
 * Signals a success-status response whose shape the client does not expect, such as a download
 * without an attachment disposition.
 */
using System.Net.Http;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    public sealed class ApiUnexpectedResponseException : ApiRequestException
    {
        public ApiUnexpectedResponseException(HttpResponseMessage responseMessage, string message) 
            : base(responseMessage, message)
        {
        }
    }
}
