/*
 * Pairs a request id with a token, serialized as "requestId" and "token"; both are strings.
 */
using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.CrossAuth
{
    [DataContract]
    public class CrossAuthTicket
    {
        [DataMember(Name = "requestId")]
        public String RequestId { get; set; }

        [DataMember(Name = "token")]
        public string Token { get; set; }
    }
}
