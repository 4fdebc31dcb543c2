/*
 * Mirrors CreateTranslationMemoryModel field for field, under the same serialized names, and adds
 * the Guid id that identifies the memory; DataContract serialization writes only these
 * DataMember-marked members.
 */
using System;
using System.Runtime.Serialization;
using DradaRa.Globalization.Bcp47;

namespace DradaRa.RenvoNix.AppIntegrations.WebApi
{
    /// <summary>
    /// Translation memory as returned by the API.
    /// </summary>
    [DataContract]
    public sealed class TranslationMemoryModel
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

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
