/*
 * Request for TM matches of one segment from a source language to a target language.
 * CheckFuzzyMatches is optional and defaults to false.
 */
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class TmMatchesRequest
    {
        [DataMember(Name = "sourceLanguage", IsRequired = true)]
        public string SourceLanguage { get; set; }

        [DataMember(Name = "targetLanguage", IsRequired = true)]
        public string TargetLanguage { get; set; }

        /// <summary>
        /// The segment is sent under the name "segmentModel".
        /// </summary>
        [DataMember(Name = "segmentModel", IsRequired = true)]
        public SegmentModel Segment { get; set; }

        [DataMember(Name = "checkFuzzyMatches")]
        public bool CheckFuzzyMatches { get; set; }
    }
}
