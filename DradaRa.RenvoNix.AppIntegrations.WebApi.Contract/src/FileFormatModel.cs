/*
 * File format entry. Its wire names differ from the property names: "name", "ocr" and "mime-type".
 */
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class FileFormatModel
    {
        [DataMember(Name = "name")]
        public string FileFormatName { get; set; }

        [DataMember(Name = "ocr")]
        public bool IsOcrSupported { get; set; }

        [DataMember(Name = "mime-type")]
        public string Mime { get; set; }
    }
}
