using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Translation memory used in a project, as returned by the API.
    /// </summary>
    [DataContract]
    public sealed class ProjectTranslationMemoryModel
    {
        /// <summary>
        /// Identifier of the translation memory.
        /// </summary>
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Lowest match, in percent, that the memory gives.
        /// </summary>
        [DataMember(Name = "matchThreshold")]
        public int MatchThreshold { get; set; }

        /// <summary>
        /// Whether translations of the project are written into the memory.
        /// </summary>
        [DataMember(Name = "isWritable")]
        public bool IsWritable { get; set; }
    }
}
