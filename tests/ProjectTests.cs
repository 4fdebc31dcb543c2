/*
 * Tests the project calls end to end against the class's server. They cover creation with several
 * files, languages and document properties, the update, cancel, restore and delete cycle, adding
 * languages and documents with statistics, and setting project translation memories. Each test
 * reads the project back with GetProject or List instead of relying on the creation response.
 */
using System.Linq;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DradaRa.RenvoNix.AppIntegrations.Client.Tests
{
    public class ProjectTests(StandIn standIn) : IClassFixture<StandIn>
    {
        private readonly RenvoNixApiClient _client = standIn.Client();

        [Fact]
        public async Task CreatedProjectHasADocumentPerFileAndTargetLanguageAndIsListed()
        {
            // DocumentProperties has one entry for two files. Its ExternalId and its de-DE list
            // apply to the first file only, so a.txt gets a German document alone while b.txt gets
            // both languages.
            var model = new CreateProjectModel
            {
                Name = "Two files",
                SourceLanguage = "en-US",
                TargetLanguages = ["de-DE", "fr-FR"],
                WorkflowStages = [StageType.Translation, StageType.Editing],
                DocumentProperties = [new CreateDocumentPropertyModel { ExternalId = "ext-a", TargetLanguages = ["de-DE"] }],
            };

            // Words are counted across whitespace, so "one two  three\n" with its double space and
            // newline counts 3.
            var created = await _client.Projects.CreateProject(model, [StandIn.File("a.txt", "one two  three\n"), StandIn.File("b.txt", "four five")]);
            var fetched = await _client.Projects.GetProject(created.Id);

            // Documents come back ordered by file and then by target language, giving three
            // documents from two files.
            Assert.Equal([("a.txt", "de-DE", 3), ("b.txt", "de-DE", 2), ("b.txt", "fr-FR", 2)], fetched.Documents.Select(d => (d.Name, d.TargetLanguage, d.WordsCount)));
            Assert.Equal(["ext-a", null, null], fetched.Documents.Select(d => d.ExternalId));
            // With no one assigned yet, each of the two stages has all of the document's words
            // unassigned.
            Assert.All(fetched.Documents, d => Assert.Equal([d.WordsCount, d.WordsCount], d.WorkflowStages.Select(s => s.UnassignedWordsCount)));
            Assert.Equal(("Two files", "en-US"), (fetched.Name, fetched.SourceLanguage));
            // List is expected to show the same three documents for this project.
            Assert.Equal(3, (await _client.Projects.List()).Single(p => p.Id == created.Id).Documents.Length);
        }

        [Fact]
        public async Task UpdateCancelRestoreAndDeleteChangeTheStoredProject()
        {
            var project = await StandIn.CreateProject(_client, "Lifecycle", ["de-DE"], StandIn.File("a.txt", "one"));

            // Name is left out of the changes and is expected to stay as it was.
            await _client.Projects.UpdateProject(project.Id, new ProjectChangesModel { Description = "changed", ExternalTag = "tag" });
            var updated = await _client.Projects.GetProject(project.Id);
            await _client.Projects.CancelProject(project.Id);
            var canceled = await _client.Projects.GetProject(project.Id);
            await _client.Projects.RestoreProject(project.Id);
            var restored = await _client.Projects.GetProject(project.Id);
            await _client.Projects.DeleteProject(project.Id);

            Assert.Equal(("Lifecycle", "changed", "tag"), (updated.Name, updated.Description, updated.ExternalTag));
            Assert.Equal("Canceled", canceled.Status);
            // Restoring is expected to bring back the status the project had when it was created.
            Assert.Equal(project.Status, restored.Status);
            await Assert.ThrowsAsync<NotFoundException>(() => _client.Projects.GetProject(project.Id));
        }

        [Fact]
        public async Task AddedLanguageAndDocumentsShowInTheProjectStatistics()
        {
            var project = await StandIn.CreateProject(_client, "Growing", ["de-DE"], StandIn.File("a.txt", "one two three"));

            // Adding French gives the existing a.txt a French document too.
            await _client.Projects.AddLanguage(project.Id, "fr-FR");
            // The externalId argument wins over the ExternalId in the properties, while MetaInfo
            // still comes from the properties. The one file gives one document per target
            // language.
            var added = await _client.Projects.AddDocument(
                project.Id, [StandIn.File("b.txt", "four five")], [new CreateDocumentPropertyModel { ExternalId = "from properties", MetaInfo = "meta" }], externalId: "from query");
            // The statistics are read as raw JSON keyed by target language.
            var statistics = (JObject)await _client.Projects.GetProjectStatistics(project.Id, onlyExactMatches: true);

            Assert.Equal([("de-DE", "from query", "meta"), ("fr-FR", "from query", "meta")], added.Select(d => (d.TargetLanguage, d.ExternalId, d.MetaInfo)));
            Assert.Equal(["de-DE", "fr-FR"], (await _client.Projects.GetProject(project.Id)).Documents.Where(d => d.Name == "a.txt").Select(d => d.TargetLanguage));
            // Each language holds a.txt with 3 words and b.txt with 2, which gives 2 documents and
            // 5 words.
            Assert.Equal((2, 5), ((int)statistics["de-DE"]["documents"], (int)statistics["de-DE"]["words"]));
            Assert.Equal((2, 5), ((int)statistics["fr-FR"]["documents"], (int)statistics["fr-FR"]["words"]));
        }

        [Fact]
        public async Task ProjectMemoriesAreReplacedBySetAndReturnedByGet()
        {
            var project = await StandIn.CreateProject(_client, "With memories", ["de-DE"], StandIn.File("a.txt", "one"));
            var memory = new CreateTranslationMemoryModel { Name = "tm", SourceLanguage = TranslationMemoryTests.Tag("en-US"), TargetLanguages = [TranslationMemoryTests.Tag("de-DE")] };
            var first = await _client.TranslationMemories.CreateTranslationMemory(memory);
            var second = await _client.TranslationMemories.CreateTranslationMemory(memory);

            await _client.Projects.SetProjectTranslationMemories(project.Id, [new TranslationMemoryForProjectModel { Id = first, MatchThreshold = 75, IsWritable = true }]);
            // Set replaces the whole list, so only the second memory stays, with its threshold of
            // 60 and IsWritable left false.
            await _client.Projects.SetProjectTranslationMemories(project.Id, [new TranslationMemoryForProjectModel { Id = second, MatchThreshold = 60 }]);
            var memories = await _client.Projects.GetProjectTranslationMemories(project.Id);

            Assert.Equal((second, 60, false), memories.Select(m => (m.Id, m.MatchThreshold, m.IsWritable)).Single());
        }
    }
}
