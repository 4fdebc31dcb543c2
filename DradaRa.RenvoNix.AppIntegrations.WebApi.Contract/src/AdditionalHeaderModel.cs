/*
 * A name/value pair, both optional in the JSON, carried in the additionalHeaders array of
 * CallbackPropertyModel.
 */
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class AdditionalHeaderModel
    {
        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "value", IsRequired = false)]
        public string Value { get; set; }
    }
}
