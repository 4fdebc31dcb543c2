/*
 * Base for the client's HTTP failure exceptions: it disposes the failed response and its request,
 * then keeps the response object available through ResponseMessage.
 */
using System;
using System.Net.Http;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    public abstract class ApiRequestException : Exception
    {
        public HttpResponseMessage ResponseMessage { get; private set; }
        
        protected ApiRequestException(HttpResponseMessage responseMessage, string message) 
            : base(message)
        {
            responseMessage.RequestMessage.Dispose();
            responseMessage.Dispose();
            this.ResponseMessage = responseMessage;
        }
    }
}
