/*
 * Segment input: required text and tags, with optional strings for the previous and next context.
 * TmMatchesRequest wraps one segment.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class SegmentModel
    {
        [DataMember(Name = "text", IsRequired = true)]
        public string Text { get; set; }

        [DataMember(Name = "prevContext")]
        public string PrevContext { get; set; }

        [DataMember(Name = "nextContext")]
        public string NextContext { get; set; }

        [DataMember(Name = "tags", IsRequired = true)]
        public IEnumerable<SegmentTagModel> Tags { get; set; }
    }

    /// <summary>
    /// A tag within a segment. Its number, type string, position, and virtual and invisible flags
    /// are all required.
    /// </summary>
    [DataContract]
    public sealed class SegmentTagModel
    {
        /// <summary>
        /// Number is serialized as "tagNumber", not under its property name.
        /// </summary>
        [DataMember(Name = "tagNumber", IsRequired = true)]
        public int Number { get; set; }

        [DataMember(Name = "tagType", IsRequired = true)]
        public string TagType { get; set; }

        [DataMember(Name = "position", IsRequired = true)]
        public int Position { get; set; }

        [DataMember(Name = "isVirtual", IsRequired = true)]
        public bool IsVirtual { get; set; }

        [DataMember(Name = "isInvisible", IsRequired = true)]
        public bool IsInvisible { get; set; }
    }
}
