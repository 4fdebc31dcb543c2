/*
 * Describes an error as a data contract: the constructors fix ErrorCode and Message, while
 * CorrelationId stays publicly settable and serializes as Guid.Empty if never assigned.
 */
using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi.Contract.Exceptions
{
    [DataContract]
    public class ApiSpecificError
    {
        /// <summary>
        /// Kept private so callers must supply an error code.
        /// </summary>
        private ApiSpecificError()
        {
        }

        public ApiSpecificError(string errorCode)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Chains to the one-argument constructor, which sets ErrorCode before Message is assigned.
        /// </summary>
        public ApiSpecificError(string errorCode, string message) : this(errorCode)
        {
            Message = message;
        }

        [DataMember(IsRequired = true)]
        public string ErrorCode { get; private set; }

        [DataMember(IsRequired = true)]
        public Guid CorrelationId { get; set; }

        [DataMember]
        public string Message { get; private set; }
    }
}
