/*
 * Executive identified by a Guid and a UserType. The class is not sealed, and
 * AssignedExecutiveModel derives from it.
 */
using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public class ExecutiveModel
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "type")]
        public UserType Type { get; set; }
    }
}
