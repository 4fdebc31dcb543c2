/*
 * Options for an uploaded document: bilingual file import settings and an optional placeholder
 * flag, which stays null when not sent.
 */
using System.Runtime.Serialization;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    [DataContract]
    public sealed class UploadDocumentPropertiesModel
    {
        [DataMember(Name = "bilingualFileImportSetings")]
        public BilingualFileImportSetingsModel BilingualFileImportSetings { get; set; }

        [DataMember(Name = "enablePlaceholders", IsRequired = false)]
        public bool? EnablePlaceholders { get; set; }
    }
}
