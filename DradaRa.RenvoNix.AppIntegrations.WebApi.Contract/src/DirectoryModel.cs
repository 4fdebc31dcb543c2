/*
 * A directory of a given DirectoryType, with its entries as an array of DirectoryItemModel id/name
 * pairs.
 */
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class DirectoryModel
    {
        /// <summary>
        /// Тип справочника
        /// </summary>
        [DataMember(Name = "type")]
        public DirectoryType Type { get; set; }

        /// <summary>
        /// Записи справочника
        /// </summary>
        [DataMember(Name = "items")]
        public DirectoryItemModel[] Items { get; set; }
    }
}
