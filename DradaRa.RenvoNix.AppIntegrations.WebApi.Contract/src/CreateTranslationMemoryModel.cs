/*
 * A data contract whose members are serialized under the lower camel-case names given in their
 * DataMember attributes, with the source language as one LanguageTag and the target languages as
 * an array of them.
 */
using System.Runtime.Serialization;
using DradaRa.Globalization.Bcp47;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Body for creating a translation memory.
    /// </summary>
    [DataContract]
    public sealed class CreateTranslationMemoryModel
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "sourceLanguage")]
        public LanguageTag SourceLanguage { get; set; }

        [DataMember(Name = "targetLanguages")]
        public LanguageTag[] TargetLanguages { get; set; }
    }
}
