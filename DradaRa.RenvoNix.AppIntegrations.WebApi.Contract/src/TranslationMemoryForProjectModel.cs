using System;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Translation memory to use in a project, as sent to set the project's memories.
    /// </summary>
    [DataContract]
    public sealed class TranslationMemoryForProjectModel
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
