/*
 * Tests the translation memory calls. They cover creating memories, setting target languages,
 * paging through memories in batches and deleting them. They also cover importing TMX with and
 * without replacing, exact and fuzzy segment matches, exports with or without inline tags, and the
 * account check on metadata. The Tmx constant holds two units, one with a paired bold tag. Tag and
 * Request are also used by the project and document tests to build models and match queries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DradaRa.Globalization.Bcp47;
using DradaRa.RenvoNix.AppIntegrations.WebApi;
using DradaRa.RenvoNix.AppIntegrations.WebApi.Client;
using Xunit;

namespace DradaRa.RenvoNix.AppIntegrations.Client.Tests
{
    public class TranslationMemoryTests(StandIn standIn) : IClassFixture<StandIn>
    {
        /// <summary>
        /// The first source tuv uses lower-case en-us, and its unit is still expected to be found
        /// by the fuzzy match below.
        /// </summary>
        private const string Tmx = """
            <?xml version="1.0" encoding="utf-8"?>
            <tmx version="1.4"><header srclang="en-US" /><body>
            <tu><tuv xml:lang="en-us"><seg>Press the <bpt i="1">&lt;b&gt;</bpt>red<ept i="1">&lt;/b&gt;</ept> button</seg></tuv><tuv xml:lang="de-DE"><seg>Drücken Sie die <bpt i="1">&lt;b&gt;</bpt>rote<ept i="1">&lt;/b&gt;</ept> Taste</seg></tuv></tu>
            <tu><tuv xml:lang="en-US"><seg>Close the door</seg></tuv><tuv xml:lang="de-DE"><seg>Schließen Sie die Tür</seg></tuv></tu>
            </body></tmx>
            """;

        private readonly TranslationMemoriesApiClient _memories = standIn.Client().TranslationMemories;

        public static LanguageTag Tag(string text) => LanguageTag.TryParse(text).Value;

        /// <summary>
        /// Queries en-US to de-DE with a plain segment and no tags, and fuzzy turns fuzzy matching
        /// on.
        /// </summary>
        public static TmMatchesRequest Request(string text, bool fuzzy) =>
            new() { SourceLanguage = "en-US", TargetLanguage = "de-DE", CheckFuzzyMatches = fuzzy, Segment = new SegmentModel { Text = text, Tags = [] } };

        private Task<Guid> Create(string name) =>
            _memories.CreateTranslationMemory(new CreateTranslationMemoryModel { Name = name, Description = "about " + name, SourceLanguage = Tag("en-US"), TargetLanguages = [Tag("de-DE")] });

        [Fact]
        public async Task MemoryLifecycleFromCreateThroughBatchesToDelete()
        {
            var ids = new[] { await Create("first"), await Create("second"), await Create("third") };

            // Lower-case fr-fr is expected to be stored as fr-FR.
            await _memories.SetTranslationMemoryTargetLanguages(ids[0], ["fr-fr", "ru-RU"]);
            var meta = await _memories.GetMetaInfo(ids[0]);
            // Pages two at a time, passing the id of the last memory received as the start of the
            // next page, until an empty page comes back.
            var batches = new List<IReadOnlyCollection<TranslationMemoryModel>> { await _memories.GetTranslationMemoriesPackage(null, 2) };
            while (batches[^1].Count > 0)
            {
                batches.Add(await _memories.GetTranslationMemoriesPackage(batches[^1].Last().Id, 2));
            }

            await _memories.GetEmptyTranslationmemoriesCollection();
            await _memories.DeleteTranslationMemory(ids[1]);

            Assert.Equal(("first", "about first", "en-US"), (meta.Name, meta.Description, meta.SourceLanguage.ToString()));
            Assert.Equal(["fr-FR", "ru-RU"], meta.TargetLanguages.Select(t => t.ToString()));
            var listed = batches.SelectMany(b => b.Select(m => m.Id)).ToList();
            // Other tests in the class create memories on the same server, so the listed ids must
            // be in ascending order and only need to include the three made here.
            Assert.All(batches, b => Assert.InRange(b.Count, 0, 2));
            Assert.Equal(listed.Order(), listed);
            Assert.Subset(listed.ToHashSet(), ids.ToHashSet());
            await Assert.ThrowsAsync<NotFoundException>(() => _memories.GetMetaInfo(ids[1]));
            await Assert.ThrowsAsync<BadRequestException>(() => _memories.SetTranslationMemoryTargetLanguages(ids[0], ["not a tag"]));
            // A blank name is refused even with a valid source language.
            await Assert.ThrowsAsync<BadRequestException>(() => _memories.CreateTranslationMemory(new CreateTranslationMemoryModel { Name = " ", SourceLanguage = Tag("en") }));
        }

        [Fact]
        public async Task ImportedTmxGivesMatchesAndExports()
        {
            var memory = await Create("imported");

            // Files passed in the list create a pending import task, and removing that task before
            // it runs leaves nothing imported.
            await _memories.ImportTranslationMemory(memory, false, null, [StandIn.File("a.tmx", Tmx)]);
            var pending = (await _memories.GetPendingTasks()).Single(t => t.TranslationMemoryId == memory);
            await _memories.RemoveSpecifyImportTask(pending.Id);
            var afterRemoval = await _memories.CheckMatches(Request("Close the door", false), memory);
            // Passing the file as the single-file argument is expected to import it before the
            // next call, as the matches right after show.
            await _memories.ImportTranslationMemory(memory, false, StandIn.File("a.tmx", Tmx), []);
            var exact = await _memories.CheckMatches(Request("Close the door", false), memory);
            // "Press the blue button" shares 3 of 4 words with the stored "Press the red button",
            // so the expected fuzzy score is 75. Without fuzzy matching there is no match at all.
            var fuzzy = await _memories.CheckMatches(Request("Press the blue button", true), memory);
            var notFuzzy = await _memories.CheckMatches(Request("Press the blue button", false), memory);
            var withTags = new StreamReader((await _memories.DownloadExportResult(memory, true)).Content).ReadToEnd();
            var withoutTags = new StreamReader((await _memories.DownloadExportResult(memory, false)).Content).ReadToEnd();

            Assert.Null(afterRemoval);
            Assert.DoesNotContain(await _memories.GetPendingTasks(), t => t.TranslationMemoryId == memory);
            Assert.Equal(("Schließen Sie die Tür", 100), (exact.TargetText, exact.SegmentMatch));
            Assert.Equal(("Press the red button", "Drücken Sie die rote Taste", 75), (fuzzy.SourceText, fuzzy.TargetText, fuzzy.SegmentMatch));
            // Positions are character offsets in the target text: 16 falls before "rote" and 20
            // after it, and the opening and closing tags have order 0 and 1.
            Assert.Equal([(16, 0), (20, 1)], fuzzy.Tags.Select(t => (t.Position, t.Order)));
            Assert.Null(notFuzzy);
            Assert.Contains("""<seg>Drücken Sie die <bpt i="1">&lt;b&gt;</bpt>rote<ept i="1">&lt;/b&gt;</ept> Taste</seg>""", withTags);
            // Without tags, the export keeps the text but drops the bpt and ept elements.
            Assert.Contains("<seg>Drücken Sie die rote Taste</seg>", withoutTags);
        }

        [Fact]
        public async Task ReplacingImportClearsUnitsAndNonTmxIsRefused()
        {
            var memory = await Create("replaced");
            await _memories.ImportTranslationMemory(memory, false, null, [StandIn.File("a.tmx", Tmx)]);
            var pulled = Tmx.Replace("Press the", "Pull the");

            // The second argument true makes this import replace the memory's units, so the old
            // "Press" unit no longer matches.
            await _memories.ImportTranslationMemory(memory, true, null, [StandIn.File("b.tmx", pulled)]);

            Assert.Null(await _memories.CheckMatches(Request("Press the red button", false), memory));
            Assert.NotNull(await _memories.CheckMatches(Request("Pull the red button", false), memory));
            // Content that is not TMX is expected to give BadRequestException.
            await Assert.ThrowsAsync<BadRequestException>(() => _memories.ImportTranslationMemory(memory, false, null, [StandIn.File("c.tmx", "no markup")]));
        }

        [Fact]
        public async Task AnotherAccountIsForbidden()
        {
            var memory = await Create("guarded");
            var ownAccount = (await standIn.Client().Account.GetAccountInfo()).Id;

            // Metadata can be read with the client's own account id and is refused with
            // ForbiddenException for a random id.
            Assert.Equal("guarded", (await _memories.GetMetaInfo(memory, ownAccount)).Name);
            await Assert.ThrowsAsync<ForbiddenException>(() => _memories.GetMetaInfo(memory, Guid.NewGuid()));
        }
    }
}
