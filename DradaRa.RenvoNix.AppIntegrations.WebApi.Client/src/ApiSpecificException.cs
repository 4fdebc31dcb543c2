/*
 * Carries a structured error parsed from a failed response body; the exception message is that
 * error's Message, so the error must be non-null.
 */
using DradaRa.RenvoNix.AppIntegrations.WebApi.Contract.Exceptions;
using System.Net.Http;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    public sealed class ApiSpecificException : ApiRequestException
    {
        public ApiSpecificException(HttpResponseMessage responseMessage, ApiSpecificError apiSpecificError) 
            : base(responseMessage, apiSpecificError.Message)
        {
            this.ApiSpecificError = apiSpecificError;
        }

        public ApiSpecificError ApiSpecificError { get; private set; }
    }
}
