/*
 * Tests the document calls of the client. They cover fetching, updating, renaming and deleting
 * documents across target languages, argument checks made before any request, confirmed and XLIFF
 * translations and their effect on translation memories, and export of source or translated files
 * as zip archives. Each test builds its own project through StandIn on the server shared by the
 * class. It reads state back through later calls rather than trusting the first response.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Xunit;

namespace DradaRa.RenvoNix.AppIntegrations.Client.Tests
{
    public class DocumentTests(StandIn standIn) : IClassFixture<StandIn>
    {
        private readonly RenvoNixApiClient _client = standIn.Client();

        /// <summary>
        /// Reads every entry of an export zip into a map from entry path to its text. The export
        /// test shows the paths have the form language/filename.
        /// </summary>
        private static Dictionary<string, string> Entries(FileModel zip) =>
            new ZipArchive(zip.Content).Entries.ToDictionary(e => e.FullName, e => new StreamReader(e.Open()).ReadToEnd());

        [Fact]
        public async Task DocumentIsUpdatedRenamedAndDeletedInEveryTargetLanguage()
        {
            var project = await StandIn.CreateProject(_client, "Documents", ["de-DE", "fr-FR"], StandIn.File("a.txt", "one two"));
            var (german, french) = (project.Documents[0], project.Documents[1]);

            var fetched = await _client.Documents.GetDocument(german.Id);
            // Updating one document is expected to return the documents of every target language,
            // each with the new 4-word count.
            var updated = await _client.Documents.UpdateDocument(german.Id, StandIn.File("a-v2.txt", "one two three four"));
            await _client.Documents.RenameDocument(german.Id, "renamed.txt");
            // The rename is checked on the French document, so it must reach the sibling document
            // of the other language too.
            var renamed = await _client.Documents.GetDocument(french.Id);
            // A batch holding one unknown id fails with NotFoundException. Deleting the French id
            // alone then succeeds, and only the German document stays listed.
            await Assert.ThrowsAsync<NotFoundException>(() => _client.Documents.DeleteDocuments([french.Id, "unknown"]));
            await _client.Documents.DeleteDocuments([french.Id]);

            Assert.Equal(("a.txt", "de-DE", 2), (fetched.Name, fetched.TargetLanguage, fetched.WordsCount));
            Assert.Equal([("de-DE", 4), ("fr-FR", 4)], updated.Select(d => (d.TargetLanguage, d.WordsCount)));
            Assert.Equal("renamed.txt", renamed.Name);
            Assert.Equal([german.Id], (await _client.Projects.GetProject(project.Id)).Documents.Select(d => d.Id));
        }

        [Fact]
        public async Task BlankNewNameFailsBeforeAnyRequest()
        {
            var recorder = new Recorder();

            // The name is whitespace only. The recorder stays empty, which shows the check is made
            // in the client before any HTTP exchange.
            await Assert.ThrowsAsync<System.ArgumentException>(() => standIn.Client(logger: recorder).Documents.RenameDocument("any", " "));

            Assert.Empty(recorder.Events);
        }

        [Fact]
        public async Task ConfirmedTranslationCompletesTheStagesAndReportsItsStatus()
        {
            var document = (await StandIn.CreateProject(_client, "Translated", ["de-DE"], StandIn.File("a.txt", "one two three"))).Documents[0];
            // Before any translation is sent, the status lookup is expected to give
            // NotFoundException.
            await Assert.ThrowsAsync<NotFoundException>(() => _client.Documents.GetTranslationStatus(document.Id));

            await _client.Documents.TranslateDocument(document.Id, StandIn.File("a.txt", "eins zwei drei"), true);
            var translated = await _client.Documents.GetDocument(document.Id);

            Assert.Equal(TranslationTaskStatus.Completed, await _client.Documents.GetTranslationStatus(document.Id));
            Assert.Equal(DocumentStatus.Completed, translated.Status);
            // Single() also requires the document to have exactly one workflow stage, fully done
            // with all 3 words translated.
            Assert.Equal((100m, 3, WorkflowStageStatus.Completed), translated.WorkflowStages.Select(s => (s.Progress, s.WordsTranslated, s.Status)).Single());
        }

        [Fact]
        public async Task XliffPairsGoIntoTheWritableMemoryAndBadXliffFails()
        {
            // One XLIFF 1.2 translation unit from en-US to de-DE whose source matches the
            // document's only sentence.
            const string Xliff = """
                <xliff version="1.2" xmlns="urn:oasis:names:tc:xliff:document:1.2"><file source-language="en-US" target-language="de-DE" datatype="plaintext" original="a.txt"><body>
                <trans-unit id="1"><source>Open the window</source><target>Öffnen Sie das Fenster</target></trans-unit>
                </body></file></xliff>
                """;
            var project = await StandIn.CreateProject(_client, "Xliff", ["de-DE"], StandIn.File("a.txt", "Open the window"));
            var document = project.Documents[0];
            var memory = new CreateTranslationMemoryModel { Name = "project memory", SourceLanguage = TranslationMemoryTests.Tag("en-US"), TargetLanguages = [TranslationMemoryTests.Tag("de-DE")] };
            // Both memories come from the same model. Only the first is marked writable for the
            // project, so only it should receive the XLIFF pairs.
            var (writable, readOnly) = (await _client.TranslationMemories.CreateTranslationMemory(memory), await _client.TranslationMemories.CreateTranslationMemory(memory));
            await _client.Projects.SetProjectTranslationMemories(
                project.Id, [new TranslationMemoryForProjectModel { Id = writable, IsWritable = true }, new TranslationMemoryForProjectModel { Id = readOnly }]);
            var request = TranslationMemoryTests.Request("Open the window", false);

            // With the third argument false, the second import's changed target does not replace
            // the stored pair. With it true, the third import does.
            await _client.Documents.TranslateDocumentWithXliff(document.Id, false, false, StandIn.File("a.xliff", Xliff));
            await _client.Documents.TranslateDocumentWithXliff(document.Id, false, false, StandIn.File("a.xliff", Xliff.Replace("Öffnen Sie", "Mach")));
            var kept = await _client.TranslationMemories.CheckMatches(request, writable);
            await _client.Documents.TranslateDocumentWithXliff(document.Id, false, true, StandIn.File("a.xliff", Xliff.Replace("Öffnen Sie", "Mach")));
            var overwritten = await _client.TranslationMemories.CheckMatches(request, writable);
            // Malformed XLIFF does not throw here. The failure shows only in the translation
            // status read afterwards.
            await _client.Documents.TranslateDocumentWithXliff(document.Id, false, false, StandIn.File("bad.xliff", "<xliff><unclosed></xliff>"));

            Assert.Equal(("Öffnen Sie das Fenster", 100), (kept.TargetText, kept.SegmentMatch));
            Assert.Equal("Mach das Fenster", overwritten.TargetText);
            // The read-only memory receives nothing, so no match is found there.
            Assert.Null(await _client.TranslationMemories.CheckMatches(request, readOnly));
            Assert.Equal(TranslationTaskStatus.Failed, await _client.Documents.GetTranslationStatus(document.Id));
        }

        [Fact]
        public async Task ExportZipsHoldTheSourceFilesOrTheTranslations()
        {
            var project = await StandIn.CreateProject(_client, "Exported", ["de-DE", "fr-FR"], StandIn.File("a.txt", "one two"));
            var ids = project.Documents.Select(d => d.Id).ToArray();
            // Only the German document is translated, and the last argument is false, unlike the
            // confirmed translation test. The French document keeps its source text.
            await _client.Documents.TranslateDocument(ids[0], StandIn.File("a.txt", "eins zwei"), false);

            // With no type given, the export holds the source files, and the returned task lists
            // the requested ids in order.
            var sourceTask = await _client.Documents.RequestExport(ids);
            var source = Entries(await _client.Documents.DownloadExportResult(sourceTask.Id));
            // A target export at stage 1 gives the translation where one exists and the source
            // text otherwise, as the French entry shows.
            var target = Entries(await _client.Documents.DownloadExportResult((await _client.Documents.RequestExport(ids, ExportDocumentRequestType.Target, 1)).Id));

            Assert.Equal(ids, sourceTask.DocumentIds);
            Assert.Equal(new Dictionary<string, string> { ["de-DE/a.txt"] = "one two", ["fr-FR/a.txt"] = "one two" }, source);
            Assert.Equal(new Dictionary<string, string> { ["de-DE/a.txt"] = "eins zwei", ["fr-FR/a.txt"] = "one two" }, target);
            // Asking for stage 2 of these documents is expected to give BadRequestException.
            await Assert.ThrowsAsync<BadRequestException>(() => _client.Documents.RequestExport(ids, ExportDocumentRequestType.Target, 2));
        }
    }
}
