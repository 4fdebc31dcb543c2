/*
 * Thrown by ApiClient for a 409 status whose body is not a structured API error; the message is
 * the body.
 */
using System.Net.Http;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    public sealed class ConflictRequestException : ApiUnsuccessfulRequestException
    {
        public ConflictRequestException(HttpResponseMessage responseMessage, string responseContent)
            : base(responseMessage, responseContent)
        {
        }
    }
}
