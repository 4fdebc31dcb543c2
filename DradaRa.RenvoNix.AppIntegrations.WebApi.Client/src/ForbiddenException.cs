/*
 * Thrown by ApiClient for a 403 status whose body is not a structured API error; the message is
 * the body.
 */
using System.Net.Http;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    public sealed class ForbiddenException : ApiUnsuccessfulRequestException
    {
        public ForbiddenException(HttpResponseMessage responseMessage, string responseContent)
            : base(responseMessage, responseContent)
        {
        }
    }
}
