/*
 * Plain exception carrying only a message; unlike the ApiRequestException family, it holds no HTTP
 * response.
 */
using System;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Client
{
    public sealed class DocumentFormatException : Exception
    {
        public DocumentFormatException(string message) 
            : base(message)
        {         
        }
    }
}
