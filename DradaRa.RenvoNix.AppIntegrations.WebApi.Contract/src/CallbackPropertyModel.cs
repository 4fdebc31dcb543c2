/*
 * Callback settings: an optional url and optional extra headers sent as name/value pairs. Both may
 * be absent from the JSON and then stay null.
 */
using System.Runtime.Serialization;


namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class CallbackPropertyModel
    {
        [DataMember(Name = "url", IsRequired = false)]
        public string Url { get; set; }

        [DataMember(Name = "additionalHeaders", IsRequired = false)]
        public AdditionalHeaderModel[] AdditionalHeaderModels { get; set; }
    }
}
