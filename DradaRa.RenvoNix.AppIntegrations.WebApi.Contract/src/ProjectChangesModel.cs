using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Changes to a project; a field left null keeps its current value.
    /// </summary>
    [DataContract]
    public sealed class ProjectChangesModel
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "deadline")]
        public DateTime? Deadline { get; set; }

        [DataMember(Name = "externalTag")]
        public string ExternalTag { get; set; }
    }
}
