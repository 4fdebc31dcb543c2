/*
 * Export task with its Guid id and the string ids of the documents it covers.
 */
using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class ExportDocumentTaskModel
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "documentIds")]
        public string[] DocumentIds { get; set; }
    }
}
