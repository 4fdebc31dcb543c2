/*
 * Newtonsoft.Json converter for LanguageTag and nullable LanguageTag. It writes a tag's string
 * form and parses strings back into tags.
 */
using System;
using DradaRa.Globalization.Bcp47;
using Newtonsoft.Json;

namespace DradaRa.RenvoNix.AppIntegrations.Contract
{
    public sealed class LanguageTagConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A null value is written as JSON null, and so is a tag whose string equals that of
            // default(LanguageTag).
            if (value == null || value.ToString() == default(LanguageTag).ToString())
            {
                writer.WriteNull();
                return;
            }
            writer.WriteValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null token reads back as null.
            if (reader.Value == null)
            {
                return null;
            }
            // A string that TryParse rejects does not throw. It yields default(LanguageTag), which
            // WriteJson would later write out as null.
            LanguageTag? languageTag = LanguageTag.TryParse(reader.Value.ToString());
            return languageTag != null ? languageTag.Value : default(LanguageTag);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(LanguageTag) || objectType == typeof(LanguageTag?);
        }
    }
}
