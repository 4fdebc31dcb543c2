/*
 * Client record with a Guid id, a name and its nested NetRateModel, which is serialized under
 * "netRate".
 */
using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class ClientModel
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "netRate")]
        public NetRateModel NetRate { get; set; }
    }
}
