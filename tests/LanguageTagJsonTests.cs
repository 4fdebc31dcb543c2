/*
 * Checks LanguageTagConverter on TranslationMemoryModel. Tags read in any case come out in
 * canonical case, for example zh-hant-tw becomes zh-Hant-TW. A string that is not a tag is read as
 * a value that prints as empty and is written back as JSON null.
 */
using DradaRa.RenvoNix.AppIntegrations.Contract;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using Newtonsoft.Json;
using Xunit;

namespace DradaRa.RenvoNix.AppIntegrations.Client.Tests
{
    public class LanguageTagJsonTests
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Converters = { new LanguageTagConverter() } };

        [Fact]
        public void TagsReadInCanonicalCaseAndNonTagsWriteBackAsNull()
        {
            var model = JsonConvert.DeserializeObject<TranslationMemoryModel>(
                "{\"sourceLanguage\":\"zh-hant-tw\",\"targetLanguages\":[\"SR-latn-rs\",\"not a tag\"]}", Settings);

            Assert.Equal("zh-Hant-TW", model.SourceLanguage.ToString());
            Assert.Equal("sr-Latn-RS", model.TargetLanguages[0].ToString());
            // The invalid entry still takes a list slot, so the list keeps both entries.
            Assert.Equal("", model.TargetLanguages[1].ToString());
            Assert.Contains("\"sourceLanguage\":\"zh-Hant-TW\"", JsonConvert.SerializeObject(model, Settings));
            Assert.Contains("\"targetLanguages\":[\"sr-Latn-RS\",null]", JsonConvert.SerializeObject(model, Settings));
        }
    }
}
