/*
 * Describes a failed callback: when it was created, the target url and a reason, all required,
 * plus an optional response code and content.
 */
using System;
using System.Runtime.Serialization;


namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class CallbackErrorModel
    {
        [DataMember(Name = "created", IsRequired = true)]
        public DateTime Created { get; set; }

        [DataMember(Name = "url", IsRequired = true)]
        public string Url { get; set; }

        [DataMember(Name = "reason", IsRequired = true)]
        public string Reason { get; set; }

        /// <summary>
        /// Code and Content are optional and may be null, so Code is a nullable int.
        /// </summary>
        [DataMember(Name = "code", IsRequired = false)]
        public int? Code { get; set; }

        [DataMember(Name = "content", IsRequired = false)]
        public string Content { get; set; }

        /// <summary>
        /// SourceIds is a required array of string ids attached to the error.
        /// </summary>
        [DataMember(Name = "sourceIds", IsRequired = true)]
        public string[] SourceIds { get; set; }
    }
}
