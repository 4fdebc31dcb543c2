using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// One row of statistics: what it counts and how many words.
    /// </summary>
    [DataContract]
    public sealed class StatisticsRowModel
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "words")]
        public int Words { get; set; }
    }
}
