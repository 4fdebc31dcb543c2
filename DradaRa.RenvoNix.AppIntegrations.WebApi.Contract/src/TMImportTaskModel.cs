using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Import into a translation memory that is not applied yet.
    /// </summary>
    [DataContract]
    public sealed class TMImportTaskModel
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "translationMemoryId")]
        public Guid TranslationMemoryId { get; set; }
    }
}
