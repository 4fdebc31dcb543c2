/*
 * Thrown by ApiClient for a 404 status whose body is not a structured API error; the message is
 * the body.
 */
using System.Net.Http;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    public sealed class NotFoundException : ApiUnsuccessfulRequestException
    {
        public NotFoundException(HttpResponseMessage responseMessage, string responseContent)
            : base(responseMessage, responseContent)
        {
        }
    }
}
