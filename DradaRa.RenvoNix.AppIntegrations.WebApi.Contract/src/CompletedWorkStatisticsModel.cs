/*
 * Statistics for one document, made of its name and a collection of statistics rows.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class CompletedWorkStatisticsModel
    {
        /// <summary>
        /// Название документа
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Statistics is a public field, not a property, yet its DataMember attribute still
        /// serializes it as "statistics".
        /// </summary>
        [DataMember(Name = "statistics")]
        public ICollection<StatisticsRowModel> Statistics;
    }
}
