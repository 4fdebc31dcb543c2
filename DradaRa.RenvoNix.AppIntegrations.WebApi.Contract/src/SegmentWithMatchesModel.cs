/*
 * A segment with its source and target text, an integer segment match value, and the tags found in
 * it.
 */
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class SegmentWithMatchesModel
    {
        [DataMember(Name = "sourceText")]
        public string SourceText { get; set; }

        [DataMember(Name = "targetText")]
        public string TargetText { get; set; }

        [DataMember(Name = "segmentMatch")]
        public int SegmentMatch { get; set; }

        [DataMember(Name = "tags")]
        public TagsFromUnit[] Tags { get; set; }
    }

    /// <summary>
    /// Each tag has an integer Position and a separate integer Order, serialized as "position" and
    /// "order".
    /// </summary>
    [DataContract]
    public sealed class TagsFromUnit
    {
        [DataMember(Name = "position")]
        public int Position { get; set; }

        [DataMember(Name = "order")]
        public int Order { get; set; }
    }
}
